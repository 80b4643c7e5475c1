/*
 * Answers the "loadProjectFile" action by opening the project file at the requested path and
 * building a container from its drive data. The container is then translated into safety function
 * values, validation info, a verified flag and a CRC. The steps run in order: open file, fetch the
 * function catalog, create the container, set device infos from the file's drive index, create
 * validation info, create the download response. Only when every step gives a result is the
 * container stored as the last received container and OK returned. Any null step, null path or
 * caught exception falls through to one shared failure response.
 */
namespace ServiceHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using NativeBridge;
    using ISafeFileReader = Safe.Adapter.Storage.IDriveInfoStore;
    using SafeContainer = Safe.Adapter.Storage.IDriveInfo;
    using DeviceInfoSource = App.SafetyConfig.DeviceInfoSet;
    using Safe.Adapter.ServiceInteraction;
    using Safe.Adapter;
    using Safe.Adapter.ServiceInteraction.Payload;
    using Safe.Adapter.ServiceInteraction.Payload.Error;
    using Safe.Adapter.ServiceInteraction.Payload.Project;
    using Safe.Adapter.ServiceInteraction.Payload.Project.Download;
    
    public class LoadProjectFileHandler : ActionHandlerBase<LoadProjectFileRequest, LoadProjectFileResponse>
    {
        
        private readonly ILogger logger;
        
        private readonly ISafeFileReader fileReader;
        
        private readonly ContainerVersionSource containerVersionSource;
        
        private readonly ProjectTranslator projectTranslator;
        
        private readonly IFunctionCatalogSource functionCatalogSource;
        
        private readonly DeviceInfoSource deviceInfoSource;
        
        private readonly ContainerReceiver containerReceiver;
        
        public LoadProjectFileHandler(ISafeFileReader fileReader, ContainerVersionSource containerVersionSource, ProjectTranslator projectTranslator, IFunctionCatalogSource functionCatalogSource, DeviceInfoSource deviceInfoSource, ContainerReceiver containerReceiver, ILogger logger) : 
                base("loadProjectFile", true, null)
        {
            this.logger = logger;
            this.fileReader = fileReader;
            this.containerVersionSource = containerVersionSource;
            this.projectTranslator = projectTranslator;
            this.functionCatalogSource = functionCatalogSource;
            this.deviceInfoSource = deviceInfoSource;
            this.containerReceiver = containerReceiver;
        }
        
        protected override void Execute(LoadProjectFileRequest request, ResponseCallback<LoadProjectFileResponse, ErrorMessages> callback)
        {
            this.logger.Debug("Executing action {0}", new object[] {
                        this});
            // A null path skips every step and goes straight to the failure response at the end.
            if ((request.FilePath != null))
            {
                SafeContainer projectFile = null;
                // An exception while opening is logged with the path and swallowed. projectFile
                // then stays null and control falls through to the failure response.
                try
                {
                    projectFile = this.fileReader.GetDriveInfo(request.FilePath);
                }
                catch (Exception ex)
                {
                    this.logger.Error("Failed to open file {0} Exception {1}", new object[] {
                                request.FilePath,
                                ex});
                }
                if ((projectFile != null))
                {
                    // The catalog is fetched outside the try block below, so an exception thrown
                    // here is not caught by this method.
                    IEnumerable<ISafetyFunction> safetyFunctions = this.functionCatalogSource.GetSafetyFunctions();
                    try
                    {
                        DriveEntry container = this.containerVersionSource.CreateContainer(projectFile.DriveData);
                        // This assignment happens before the container is checked, and the failure
                        // path below does not undo it.
                        this.deviceInfoSource.DeviceInfos = projectFile.DriveIndex;
                        ValidationInfo validationInfo = null;
                        if ((container != null))
                        {
                            validationInfo = this.projectTranslator.CreateValidationInfo(container);
                        }
                        if ((validationInfo != null))
                        {
                            DownloadProjectResponse downloadResponse = this.projectTranslator.CreateDownloadResponse(safetyFunctions, validationInfo, container);
                            if ((downloadResponse != null))
                            {
                                // The container is stored only on this success path, just before
                                // the OK callback. The return that follows skips the code below,
                                // which would otherwise reset it to null.
                                this.containerReceiver.LastReceivedContainer = container;
                                callback(HttpStatusCode.OK, new LoadProjectFileResponse {
                                            FilePath = request.FilePath, SafetyFunctionValues = downloadResponse.SafetyFunctionValues, ValidationInfo = downloadResponse.ValidationInfo, Verified = downloadResponse.Verified, Crc = downloadResponse.Crc}, null);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Because the OK callback is inside this try, an exception thrown by the
                        // callback itself is also caught here, and the failure response is then
                        // sent as well.
                        this.logger.Error("Exception occured while loading container from file {0}", new object[] {
                                    ex});
                    }
                }
            }
            // Reached on every failure: a null path, an unopened file, a null container, null
            // validation info or download response, or a caught exception. Clearing the stored
            // container keeps an earlier project from staying in place after a failed load.
            this.containerReceiver.LastReceivedContainer = null;
            // The requested path is the single message argument, so the array holds null when
            // FilePath was null.
            callback(HttpStatusCode.InternalServerError, new LoadProjectFileResponse(), new ErrorMessages {
                        Errors = ErrorFactory.CreateMessageList("ERROR.LOADPROJECTFILE_FAILED", new String[] {
                                request.FilePath})});
        }
    }
}
