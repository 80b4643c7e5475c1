using System;
using System.Net;
using System.Collections.Generic;
using Utils.Core;

using NativeBridge;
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
}
