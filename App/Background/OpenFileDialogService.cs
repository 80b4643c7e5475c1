using System;
using System.Windows;
using Microsoft.Win32;

namespace App.Background
{
    public class OpenFileDialogService : IFileDialogService
    {
        // Fields
        private readonly Lazy<Window> ownerWindow;

        // Constructors
        public OpenFileDialogService(Lazy<Window> ownerWindowFactory)
        {
            // The owner window is resolved only when a dialog is first shown.
            ownerWindow = ownerWindowFactory;
        }

        // Methods
        public Boolean ShowDialog(out String fileName, String title, String filterDescription, String fileExtension)
        {
            fileName = String.Empty;
            OpenFileDialog dialog = null;
            var accepted = false;

            // Invoke blocks until the dialog closes, so this can be called from a background
            // thread, as the save dialog is.
            Application.Current.Dispatcher.Invoke( () =>
            {
                dialog = new OpenFileDialog
                    {
                        CheckFileExists = true,
                        Filter = String.Format( "Files ({0})|*.{1}|All Files (*.*)|*.*", filterDescription,
                            fileExtension ),
                        Title = title
                    };

                // A null result from ShowDialog counts as a cancel.
                accepted = dialog.ShowDialog( ownerWindow.Value ) ?? false;
            } );
            if ( !accepted )
                return false;

            fileName = dialog.FileName;
            return true;
        }
    }
}
