/*
 * Handles the downloadProject action. It reads the container from the connected device through the
 * shared protocol reader, then builds validation info and a download response from it together
 * with the safety function list. The container is stored as the last received one, and the
 * response returned with OK, only when every step yields a value. All other paths clear the stored
 * container and answer InternalServerError.
 */
using Safe.Adapter.ServiceInteraction.Payload.Error;
using Safe.Adapter.ServiceInteraction.Payload.Project.Download;
using System.Net;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers
{
    public class DownloadProjectAction: ActionHandlerBase<DownloadProjectRequest, DownloadProjectResponse>
    {
        private readonly ILogger _logger;
        private readonly ContainerReceiver _synchronizedServiceInfo;
        private readonly IFunctionCatalogSource _serializationList;
        private readonly ContainerSource _safeProtocol;
        private readonly ProjectTranslator _project;

        public DownloadProjectAction(ContainerReceiver synchronizedServiceInfo, IFunctionCatalogSource serializationList, ContainerSource safeProtocol, ProjectTranslator project, ILogger logger)
            : base("downloadProject", true, null)
        {
            _synchronizedServiceInfo = synchronizedServiceInfo;
            _serializationList = serializationList;
            _safeProtocol = safeProtocol;
            _project = project;
            _logger = logger;
        }

        protected override void Execute(DownloadProjectRequest request, ResponseCallback<DownloadProjectResponse, ErrorMessages> resultCallback)
        {
            _logger.Info("Executing action {0}", this);
 
            // Stays null unless the connection is missing or the container read fails, so a
            // failure in validation or response building returns InternalServerError with no error
            // messages.
            ErrorMessages errors = null; 

            // Fetched before the connection check, so it is requested even when no reader exists.
            var dataFileList = _serializationList.GetSafetyFunctions();

            DriveEntry containerId = null;

            if (_safeProtocol.SafeProtocolReader != null)
            {
                if (_safeProtocol.SafeProtocolReader.ReadContainer(out ContainerError error))
                {                  
                    containerId = _safeProtocol.SafeProtocolReader.Container; 
                }
                else
                {
                   _logger.Warn("Failed to read container from the device!");
                   // Two messages are built: a generic download error, followed by the key derived
                   // from the specific ContainerError that the read reported.
                   errors = ErrorFactory.CreateErrorMessages(new[]
                   {
                       ErrorFactory.CreateMessage("ERROR.DOWNLOAD_PROJECT", new string[0]),
                       ErrorFactory.CreateMessage(ContainerErrorMessages.GetErrorKey(error), new string[0])
                   });
                }
            }
            else
            {
                errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION", new string[0]);
            }

            if (containerId != null)
            {
                var validationInfo = _project.CreateValidationInfo(containerId);
                if (validationInfo != null)
                {
                    DownloadProjectResponse response = _project.CreateDownloadResponse(dataFileList, validationInfo, containerId);
                    if (response != null)
                    { 
                        // The stored container is updated only on full success, right before the
                        // OK callback.
                        _synchronizedServiceInfo.LastReceivedContainer = containerId;
                        resultCallback(HttpStatusCode.OK, response, null);
                        return;
                    }
                }
            }

            // Every failure path reaches here, so LastReceivedContainer never keeps a container
            // from an earlier download after a failed one.
            _synchronizedServiceInfo.LastReceivedContainer = null;
            resultCallback(HttpStatusCode.InternalServerError, new DownloadProjectResponse(), errors);
        }
    }
}
