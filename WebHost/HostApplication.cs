using System;
using System.Windows;
using App.Background;
using App.SafetyConfig;

namespace WebHost
{
    /// <summary>
    /// The program's start: builds the service side, opens the window on the page and runs it.
    /// </summary>
    public class HostApplication : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var ownerWindow = new Lazy<Window>(() => Current.MainWindow);
            using (var root = new CompositionRoot(args, new SaveFileDialogService(ownerWindow),
                new OpenFileDialogService(ownerWindow)))
            {
                var viewModel = new LocalServerViewModel(root.RequestDispatcher, root.Logger,
                    new WindowSettings { MainWindowTitle = SafeConstants.ProductName }, new HostWindow());
                var window = new MainWindow { DataContext = viewModel };
                viewModel.NavigateToHost();
                var application = new HostApplication();
                application.Exit += (sender, e) => viewModel.DisposeServer();
                application.Run(window);
            }
        }
    }
}
