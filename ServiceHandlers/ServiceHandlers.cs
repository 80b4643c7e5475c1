/*
 * Saves a project container to a file for two service actions. SaveProjectHandler builds a new
 * container from the request payload, and SaveProjectBinaryHandler reuses the container that
 * containerReceiver last received. Both handlers write through the shared ProjectFileSaver. Each
 * answers OK with an empty response when the save succeeds. Any other outcome gets
 * InternalServerError with an ERROR.SAVEPROJECTFILE_FAILED message carrying the requested path.
 * ProjectFileSaver adds device infos when the container asks for them and turns any exception
 * during the write into a false result.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Utils.Core;
using NativeBridge;
using ISafeFileReader = Safe.Adapter.Storage.IDriveInfoStore;
using DeviceInfoSource = App.SafetyConfig.DeviceInfoSet;

namespace ServiceHandlers
{
    public class SaveProjectHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectFileRequest, Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse>
    {
        private readonly ILogger logger;
        private readonly ProjectTranslator projectTranslator;
        private readonly ContainerVersionSource containerVersionSource;
        private readonly ProjectFileSaver projectFileSaver;
        private readonly ContainerProvider containerProvider;
        /// <summary>
        /// Registers the handler under the action name "saveProjectToFile"; the other base
        /// arguments are passed as they stand.
        /// </summary>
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
                // The new container is derived from the provider's current container plus the
                // payload's Verified flag; the provider itself is not touched yet.
                var container = containerVersionSource.CreateContainer(containerProvider.Container, request.Project.Verified);
                var converted = false;

                // The three translator steps run in this order, and each runs only if the previous
                // one returned true. The first false skips saving and falls through to the error
                // response.
                if (projectTranslator.SelectFunctions(request.Project, container))
                {
                    if (projectTranslator.ApplyValidation(request.Project.ValidationInfo, container))
                    {
                        if (projectTranslator.ApplyProjectValues(request.Project, container))
                        {
                            // Set before the save so that a failed write is not logged as a
                            // conversion failure; the request still ends in InternalServerError.
                            converted = true;
                            if (projectFileSaver.TrySaveContainer(container, request.Project.FilePath))
                            {
                                // The provider's container is replaced only after the file was
                                // written, so a failed conversion or save leaves the previous
                                // container in place.
                                containerProvider.Container = container;
                                respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.SaveProject.SaveProjectToFileResponse(), null);
                                return;
                            }
                        }
                    }
                }
                // A false here means one of the three translator steps returned false.
                if (!converted)
                {
                    logger.ErrorFormat("Failed to convert payload to container!");
                }
            }
            else
            {
                logger.Error("Empty request or filepath");
            }

            // Reached on every failure path. The null-conditional access covers a request without
            // a Project, in which case the message gets an empty path.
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
            // A container must already have been received and the path must be non-empty.
            // Otherwise the handler goes straight to the error response without calling the saver.
            if (containerReceiver.LastReceivedContainer != null && !string.IsNullOrEmpty(request.FilePath))
            {
                if (projectFileSaver.TrySaveContainer(containerReceiver.LastReceivedContainer, request.FilePath))
                {
                    respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary.SaveProjectFileBinaryResponse(), null);
                    return;
                }
            }

            // The container is not copied into any provider here; only the file is written.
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
        /// <summary>
        /// Returns whatever SaveDriveInfo reports. A false from the writer and an exception both
        /// come back as false.
        /// </summary>
        public bool TrySaveContainer(DriveEntry container, string filePath)
        {
            byte[] deviceInfos = null;
            // When IncludeDeviceInfos is false, the writer receives null for the device infos.
            if (container.IncludeDeviceInfos)
            {
                deviceInfos = deviceInfoSource.DeviceInfos;
            }

            try
            {
                // Serialize is called inside the try, so a serialization exception is also logged
                // and reported as false instead of propagating.
                return fileWriter.SaveDriveInfo(filePath, container.Serialize() , deviceInfos);
            }
            catch (Exception ex)
            {
                // Logged as a warning only; the calling handler decides the error response.
                logger.WarnFormat("Exception occured while saving file {0} Exception {1}", filePath, ex);

                return false;
            }
        }
    }
}
