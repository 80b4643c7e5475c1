/*
 * Handles the "disconnectDrive" action. If the injected ContainerSource has an active connection,
 * it is disconnected. The request then completes with HTTP 200 and an empty
 * DisconnectDriveResponse. The request object itself is not read.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;
using NativeBridge;
namespace ServiceHandlers
{
    public class DisconnectDriveHandler : ActionHandlerBase<DisconnectDriveRequest, DisconnectDriveResponse>
    {
        private readonly ContainerSource containerSource;
        private readonly ILogger logger;
        public DisconnectDriveHandler(ContainerSource containerSource, ILogger logger)
            : base("disconnectDrive", true, null)
        {
            this.containerSource = containerSource;
            this.logger = logger;
        }

        protected override void Execute(DisconnectDriveRequest request, ResponseCallback<DisconnectDriveResponse, ErrorMessages> callback)
        {
            logger.Debug("Executing action {0}", this);
            // With no active connection the disconnect is skipped, so repeated calls still report
            // success each time.
            if (containerSource.ActiveConnection != null)
            {
                containerSource.Disconnect();
            }
            callback(HttpStatusCode.OK, new DisconnectDriveResponse(), null);
        }
    }
}
