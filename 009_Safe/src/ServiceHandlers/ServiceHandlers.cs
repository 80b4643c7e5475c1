using System;
using System.Net;
using System.Collections.Generic;
using Utils.Core;

namespace ServiceHandlers
{
    public class ResetFaultsHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ResetFaultsRequest, Safe.Adapter.ServiceInteraction.Payload.ResetFaultsResponse>
    {
        private readonly ContainerSource containerSource;
        private readonly ILogger logger;
        public ResetFaultsHandler(ContainerSource containerSource, ILogger logger) : base("resetFaults", true, null)
        {
            this.containerSource = containerSource;
            this.logger = logger;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.ResetFaultsRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ResetFaultsResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages errors;
            var response = new Safe.Adapter.ServiceInteraction.Payload.ResetFaultsResponse();
            if (containerSource.Drive != null && containerSource.Drive.IsConnected)
            {
                try
                {
                    containerSource.Drive.ResetFaults();
                    respond(HttpStatusCode.OK, response, null);
                }
                catch (Exception)
                {
                    if (!containerSource.Drive.IsConnected)
                    {
                        logger.Error("No Connection!");

                        // no connection error
                        errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");
                    }
                    else
                    {
                        logger.Error("Error resetting faults!");

                        // common error
                        errors = ErrorFactory.CreateErrorMessages("ERROR.RESETFAULTS_FAILED");
                    }

                    respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.ResetFaultsResponse(), errors);
                }
            }
            else
            {
                logger.Error("No Connection!");

                // no connection error
                errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");

                respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.ResetFaultsResponse(), errors);
            }
        }
    }
    public class SaveFileDialogHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.FileDialog.SaveFileDialogRequest, Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse>
    {
        private readonly ILogger logger;
        private readonly IFileDialog fileDialog;
        public SaveFileDialogHandler(ILogger logger, IFileDialog fileDialog) : base("saveFileDialog", true, null)
        {
            this.logger = logger;
            this.fileDialog = fileDialog;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.FileDialog.SaveFileDialogRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            try
            {
                string filePath;
                var dialogResult = fileDialog.ShowSaveFileDialog(out filePath, request.SuggestedFileName, request.BaseInfo.DialogTitle, request.BaseInfo.FileTypeDescription, request.BaseInfo.FileTypeExtension);

                respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse { FilePath = filePath, DialogResult = dialogResult }, null);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Exception occured while opening file dialog {0}", ex);

                respond(HttpStatusCode.InternalServerError, null, null);
            }
        }
    }
    public class SaveProjectHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectFileRequest, Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse>
    {
        private readonly ILogger logger;
        private readonly ProjectTranslator projectTranslator;
        private readonly ContainerVersionSource containerVersionSource;
        private readonly ProjectFileSaver projectFileSaver;
        private readonly ContainerProvider containerProvider;
        public SaveProjectHandler(ProjectTranslator projectTranslator, ContainerVersionSource containerVersionSource, ProjectFileSaver projectFileSaver, ContainerProvider containerProvider, ILogger logger) : base("saveProjectToFile", true, null)
        {
            this.logger = logger;
            this.projectTranslator = projectTranslator;
            this.containerVersionSource = containerVersionSource;
            this.projectFileSaver = projectFileSaver;
            this.containerProvider = containerProvider;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectFileRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            if (request.Project != null && request.Project.FilePath != null)
            {
                var container = containerVersionSource.CreateContainer(containerProvider.Container, request.Project.Verified);
                var converted = false;

                if (projectTranslator.SelectFunctions(request.Project, container))
                {
                    if (projectTranslator.ApplyValidation(request.Project.ValidationInfo, container))
                    {
                        if (projectTranslator.ApplyProjectValues(request.Project, container))
                        {
                            converted = true;
                            if (projectFileSaver.TrySaveContainer(container, request.Project.FilePath))
                            {
                                containerProvider.Container = container;
                                respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse(), null);
                                return;
                            }
                        }
                    }
                }
                if (!converted)
                {
                    logger.ErrorFormat("Failed to convert payload to container!");
                }
            }
            else
            {
                logger.Error("Empty request or filepath");
            }

            respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse(), new Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages { Errors = ErrorFactory.CreateMessageList("ERROR.SAVEPROJECTFILE_FAILED", request.Project?.FilePath ?? string.Empty) });
        }
    }
    public class SaveProjectBinaryHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryRequest, Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryResponse>
    {
        private readonly ContainerReceiver containerReceiver;
        private readonly ProjectFileSaver projectFileSaver;
        private readonly ILogger logger;
        public SaveProjectBinaryHandler(ContainerReceiver containerReceiver, ProjectFileSaver projectFileSaver, ILogger logger) : base("saveProjectToFileBinary", true, null)
        {
            this.containerReceiver = containerReceiver;
            this.projectFileSaver = projectFileSaver;
            this.logger = logger;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            if (containerReceiver.LastReceivedContainer != null && !string.IsNullOrEmpty(request.FilePath))
            {
                if (projectFileSaver.TrySaveContainer(containerReceiver.LastReceivedContainer, request.FilePath))
                {
                    respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryResponse(), null);
                    return;
                }
            }

            respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryResponse(), new Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages { Errors = ErrorFactory.CreateMessageList("ERROR.SAVEPROJECTFILE_FAILED", request.FilePath ?? string.Empty) });
        }
    }
    public class ProjectFileSaver
    {
        private readonly ISafeFileReader fileWriter;
        private readonly DeviceInfoSource deviceInfoSource;
        private readonly ILogger logger;
        public ProjectFileSaver(ISafeFileReader fileWriter, DeviceInfoSource deviceInfoSource, ILogger logger)
        {
            this.fileWriter = fileWriter;
            this.deviceInfoSource = deviceInfoSource;
            this.logger = logger;
        }
        public bool TrySaveContainer(DriveEntry container, string filePath)
        {
            byte[] deviceInfos = null;
            if (container.IncludeDeviceInfos)
            {
                deviceInfos = deviceInfoSource.DeviceInfos;
            }

            try
            {
                return fileWriter.WriteFile(filePath, container.Serialize() , deviceInfos);
            }
            catch (Exception ex)
            {
                logger.WarnFormat("Exception occured while saving file {0} Exception {1}", filePath, ex);

                return false;
            }
        }
    }
    public class ScanDevicesHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesRequest, Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse>{
        private readonly CommunicationSettings communicationSettings;
        private readonly FieldbusSource fieldbusSource;
        private readonly ILogger logger;
        public ScanDevicesHandler(FieldbusSource fieldbusSource, ILogger logger, CommunicationSettings communicationSettings) : base("scanDevices", true, null)
        {
            this.fieldbusSource = fieldbusSource;
            this.logger = logger;
            this.communicationSettings = communicationSettings;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            var dataLinkTypes = ToDataLinkTypes(request.FieldBuses);
            var devices = fieldbusSource.ScanDevices(dataLinkTypes, communicationSettings.ScanTimeout);
            var response = new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse();
            if (devices != null)
            {
                response.AddRange(ToResponseItems(devices));
                respond(HttpStatusCode.OK, response, null);
                return;
            }
            respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse(), null);
        }
        private IList<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem> ToResponseItems(IList<IDeviceInfo> devices)
        {
            IList<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem> items = new List<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem>();

            var index = 0;

            foreach (IDeviceInfo device in devices)
            {
                var deviceResponse = new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem();
                Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem item = deviceResponse;
                item.PortOrIp = device.IporComPort;
                item.Datalink = DataLinkConverter.ToDataLinkName(device.DataLinkType, logger);
                item.Id = index.ToString();
                item.Name = device.DriveName ?? string.Empty;
                item.InUse = device.InUSe;
                item.DeviceOrMac = device.DataLinkIdentifier ?? device.IporComPort;

                var response = deviceResponse;
                switch (device.DataLinkType)
                {
                    case ConnectionKind.SwivelNet:
                        response.BaudRate = 0;
                        break;
                    case ConnectionKind.FileDrive:
                        response.BaudRate = 0;
                        response.DeviceOrMac = "";
                        break;
                    case ConnectionKind.StaticSerial:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                items.Add(deviceResponse);

                index++;
            }

            return items;
        }
        private IList<ConnectionKind> ToDataLinkTypes(IList<string> fieldBuses)
        {
            IList<ConnectionKind> dataLinkTypes = new List<ConnectionKind>();

            foreach (var fieldBus in fieldBuses)
            {
                var dataLinkType = DataLinkConverter.ToDataLinkType(fieldBus);
                dataLinkTypes.Add(dataLinkType);
            }

            return dataLinkTypes;
        }
    }
}
