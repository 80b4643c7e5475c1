/*
 * Answers the "defaultSaveDirectory" action by reporting the directory path held in the injected
 * SaveDirectoryStore, with AppConstants.DefaultAppName as the extension. Each call logs at debug
 * level and then completes through the callback with HTTP 200 and no error payload. The request
 * object is not read.
 */
using NativeBridge;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;
namespace ServiceHandlers
{
    public class DefaultSaveDirectoryHandler : ActionHandlerBase<DefaultSaveDirectoryRequest, DefaultSaveDirectoryResponse>
    {
        private readonly SaveDirectoryStore saveDirectoryStore;
        private readonly ILogger logger;
        public DefaultSaveDirectoryHandler(SaveDirectoryStore saveDirectoryStore, ILogger logger)
            : base("defaultSaveDirectory", true, null)
        {
            this.saveDirectoryStore = saveDirectoryStore;
            this.logger = logger;
        }

        protected override void Execute(DefaultSaveDirectoryRequest request, ResponseCallback<DefaultSaveDirectoryResponse, ErrorMessages> callback)
        {
            logger.Debug("Executing action {0}", this);
            // The path is read from the store on every call rather than captured in the
            // constructor.
            callback(HttpStatusCode.OK, new DefaultSaveDirectoryResponse { Path = saveDirectoryStore.DirectoryPath, Extension = AppConstants.DefaultAppName, }, null);
        }
    }
}
