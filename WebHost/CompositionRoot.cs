using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using ActionBus;
using App.Background;
using App.Configuration;
using App.SafetyConfig;
using App.Settings;
using Archive;
using NativeBridge;
using Safe.Adapter.Storage;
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
            // The program's settings file, App.exe.config, also when another program hosts this one.
            var settings = ConfigurationManager.OpenExeConfiguration(typeof(CompositionRoot).Assembly.Location).AppSettings.Settings;
            var serializer = new JsonSerializerService();
            var communicationSettings = new CommunicationSettings { ScanTimeout = int.Parse(settings["ScanTimeout"].Value) };
            var connectionSettings = new ConnectionSettings
            {
                ConnectionType = (DataLinkKind)Enum.Parse(typeof(DataLinkKind), settings["ConnectionType"].Value),
                ComPort = settings["ComPort"].Value,
                BaudRate = int.Parse(settings["BaudRate"].Value),
                Ip = settings["Ip"].Value,
                Port = settings["Port"].Value
            };
            var localizer = new LanguageText(communicationSettings, new AppDirectoryResources(), serializer, Logger);
            localizer.LoadResources();
            var deviceInfos = new DeviceInfoSet();
            DeviceProvider = CreateDeviceProvider(settings["DeviceProvider"].Value, deviceInfos);
            var containerSource = new ContainerSource(DeviceProvider, Logger);
            var fieldbusSource = new FieldbusSource(DeviceProvider);
            var activityLog = new ActivityLogSet();
            var dateTimeConverter = new DateTimeConverter();
            var fileStreams = new FileStreamProvider();
            var driveCapabilities = new SafetyFunctionStateHandler(Logger);
            var catalog = new ParameterCatalog(dateTimeConverter, new InvalidFileNameCharsProvider());
            var catalogSettings = new PlausibilityOptions
            {
                DisablePlausibilityCheck = bool.Parse(settings["DisablePlausibilityCheck"].Value),
                DisableLocalizedPlausibilityCheckErrorMessages = bool.Parse(settings["DisableLocalizedPlausibilityCheckErrorMessages"].Value)
            };
            var projectTranslator = new ProjectTranslator(Logger, driveCapabilities, catalog, dateTimeConverter);
            var containerVersionSource = new ContainerVersionSource(new ContainerFactory());
            var projectFiles = new DriveInfoStore(new StorageRepository(fileStreams,
                new ZipArchiveFactory(fileStreams, new ArchiveSettings()), Logger), Logger);
            var projectFileSaver = new ProjectFileSaver(projectFiles, deviceInfos, Logger);
            var containerReceiver = new ContainerReceiver();
            var containerProvider = new ContainerProvider(containerReceiver);
            var handlers = new List<INativeCallHandler>
            {
                new ChangeLanguageHandler(communicationSettings, Logger),
                new GetUserSettingsHandler(communicationSettings, Logger),
                new DefaultSaveDirectoryHandler(
                    new SaveDirectoryStore(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)), Logger),
                new StartupFromFileAction(new FileStartupService(commandLineArgs), Logger),
                new GetAvailableSerialPortsHandler(new SerialPortProvider(), Logger),
                new OpenFileDialogAction(Logger, openFileDialog),
                new SaveFileDialogHandler(Logger, saveFileDialog),
                new PrintCommissioningReportAction(new HtmlReportPrinter(), Logger),
                new ScanDevicesHandler(fieldbusSource, Logger, communicationSettings),
                new GetFieldbusNamesHandler(fieldbusSource, Logger),
                new ConnectToDriveAction(Logger, containerSource, communicationSettings),
                new DisconnectDriveHandler(containerSource, Logger),
                new DriveOnlineStatusHandler(Logger, containerSource),
                new CommunicationParametersHandler(connectionSettings, communicationSettings),
                new AboutDialogHandler(new ProductInfo(), containerSource, localizer, Logger),
                new GetFaultsAction(containerSource, Logger),
                new ResetFaultsHandler(containerSource, Logger),
                new GetMonitoringDataHandler(containerSource, Logger),
                new DriveOperatingStatusHandler(containerSource, Logger),
                new DriveControlHandler(containerSource, Logger),
                new ChangePasswordAction(Logger, containerSource),
                new ReadActivityLogAction(containerSource, activityLog, localizer, Logger),
                new SaveActivityLogAction(activityLog, fileStreams, localizer, Logger),
                new GetFunctionCatalogAction(catalog, catalogSettings, Logger),
                new NewFileAction(containerReceiver, containerProvider, Logger),
                new LoadProjectFileHandler(projectFiles, containerVersionSource, projectTranslator, catalog, deviceInfos,
                    containerReceiver, Logger),
                new SaveProjectHandler(projectTranslator, containerVersionSource, projectFileSaver, containerProvider, Logger),
                new SaveProjectBinaryHandler(containerReceiver, projectFileSaver, Logger),
                new DownloadProjectAction(containerReceiver, catalog, containerSource, projectTranslator, Logger),
                new UploadProjectAction(projectTranslator, catalog, containerSource, containerVersionSource, containerProvider, Logger),
                new UploadProjectBinaryAction(containerSource, containerReceiver, Logger),
                new ValidateSystemAction(Logger, containerSource, projectTranslator),
                new VerifyAndApproveAction(Logger, containerSource),
                new ToolVersionDialogHandler(containerSource, containerVersionSource, Logger),
                new BinaryVersionDialogHandler(containerSource, containerReceiver, Logger),
                new GetDriveInfoForCommissioningReportHandler(deviceInfos, containerSource, projectTranslator,
                    driveCapabilities, Logger),
            };
            Dispatcher = new ActionDispatcher(new ActionRegistry(handlers), serializer, new ThreadRunnerFactory(), Logger);
            // Answers that come before the page registers its own handler are only logged.
            Dispatcher.RegisterCallback((header, status, response) =>
                Logger.Debug("Answer {0} to {1} before the page listens", status, header == null ? null : header.Transaction));
            RequestDispatcher = new RequestDispatcher(Dispatcher);
        }

        private IDeviceProvider CreateDeviceProvider(string name, DeviceInfoSet deviceInfos)
        {
            switch (name)
            {
                case "Simulated":
                    return new DummyDeviceProvider(deviceInfos, null, Logger);
                case "Real":
                    // No logger factory of the drive library's kind: it uses its own default loggers.
                    return new Safety.Configuration.DeviceManager(null, deviceInfos, new Safety.Configuration.ContainerTrace(Logger), Logger);
                default:
                    throw new ConfigurationErrorsException("Unknown DeviceProvider " + name);
            }
        }

        public ILogger Logger { get; private set; }

        public IDeviceProvider DeviceProvider { get; private set; }

        public ActionDispatcher Dispatcher { get; private set; }

        public RequestDispatcher RequestDispatcher { get; private set; }

        public void Dispose()
        {
            Dispatcher.Dispose();
        }
    }
}
