/*
 * Shows a save-file dialog on the application's UI thread and reports the chosen path. The dialog
 * is built and shown inside a dispatcher call, and its result and the dialog itself come back
 * through captured locals.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace App.Background
{
    public class SaveFileDialogService : ISaveFileDialogService
    {
        // Fields
        private readonly Lazy<Window> ownerWindow;

        // Constructors
        public SaveFileDialogService(Lazy<Window> ownerWindowFactory)
        {
            ownerWindow = ownerWindowFactory;
        }

        // Methods
        public Boolean PromptForSaveFile(out String fileName, String initialFileName, String title, String filterDescription, String filterPattern)
        {
            // The out parameter gets an empty string first, so callers see that value when the
            // user cancels.
            fileName = String.Empty;
            SaveFileDialog dialog = null;
            var accepted = false;

            // Invoke is synchronous, so dialog and accepted are set before the check below reads
            // them.
            Application.Current.Dispatcher.Invoke( () =>
            {
                // With description "*.txt" and pattern "*.txt", the filter offers "Files (*.txt)"
                // first and "All Files (*.*)" second.
                var saveFileDialog = new SaveFileDialog
                    {
                        AddExtension = true,
                        Filter = String.Format( "Files ({0})|{1}|All Files (*.*)|*.*", filterDescription,
                            filterPattern ),
                        Title = title,
                        FileName = initialFileName
                    };
                dialog = saveFileDialog;

                // The owner window is created on first use; a null ShowDialog result counts as
                // cancelled.
                accepted = dialog.ShowDialog( ownerWindow.Value ) ?? false;
            } );
            if ( !accepted )
                return false;

            fileName = dialog.FileName;
            return true;
        }
    }
}
