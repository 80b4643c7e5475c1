using System;
using System.Collections.Generic;
using System.IO;
using ActionBus;
using App.Background;
using NativeBridge;
using ServiceHandlers;

namespace WebHost
{
    /// <summary>
    /// Builds everything below the window: the logger, the serializer, the handlers and their
    /// services, the dispatcher that runs the handlers and the page's scripting object.
    /// </summary>
    public class CompositionRoot : IDisposable
    {
        /// <param name="saveFileDialog">The window's save dialog; null where there is no window.</param>
        /// <param name="openFileDialog">The window's open dialog; null where there is no window.</param>
        public CompositionRoot(string[] commandLineArgs, ISaveFileDialogService saveFileDialog = null,
            IFileDialogService openFileDialog = null)
        {
            Logger = new FileLogger(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Safe", "Safe.log"));
            var serializer = new JsonSerializerService();
            var communicationSettings = new CommunicationSettings();
            var handlers = new List<INativeCallHandler>
            {
                new ChangeLanguageHandler(communicationSettings, Logger),
                new GetUserSettingsHandler(communicationSettings, Logger),
                new DefaultSaveDirectoryHandler(
                    new SaveDirectoryStore(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)), Logger),
                new StartupFromFileAction(new FileStartupService(commandLineArgs), Logger),
                new GetAvailableSerialPortsHandler(new SerialPortProvider(), Logger),
                new OpenFileDialogAction(Logger, openFileDialog),
                new PrintCommissioningReportAction(new HtmlReportPrinter(), Logger),
            };
            Dispatcher = new ActionDispatcher(new ActionRegistry(handlers), serializer, new ThreadRunnerFactory(), Logger);
            // Answers that come before the page registers its own handler are only logged.
            Dispatcher.RegisterCallback((header, status, response) =>
                Logger.Debug("Answer {0} to {1} before the page listens", status, header == null ? null : header.Transaction));
            RequestDispatcher = new RequestDispatcher(Dispatcher);
        }

        public ILogger Logger { get; private set; }

        public ActionDispatcher Dispatcher { get; private set; }

        public RequestDispatcher RequestDispatcher { get; private set; }

        public void Dispose()
        {
            Dispatcher.Dispose();
        }
    }
}
