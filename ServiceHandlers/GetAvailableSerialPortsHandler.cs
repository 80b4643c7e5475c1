/*
 * Answers a request for serial port names by copying the list from the injected provider into the
 * response and replying 200. Any exception from the provider is logged and turned into a 500 reply
 * with an empty list, so the callback is invoked once either way.
 */
using NativeBridge;
using System;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers
{
    public class GetAvailableSerialPortsHandler : ActionHandlerBase<GetAvailableSerialPortsRequest, GetAvailableSerialPortsResponse>
    {
        private readonly SerialPortProvider _driveOnlineService;
        private readonly ILogger _logger;

        public GetAvailableSerialPortsHandler(SerialPortProvider driveOnlineService, ILogger logger)
            : base ( actionName: "getAvailableSerialPorts", isEnabled: true )
        {
            this._driveOnlineService = driveOnlineService;
            this._logger = logger;
        }

        #region implemented abstract members of ActionHandlerBase

        protected override void Execute(GetAvailableSerialPortsRequest className,
            ResponseCallback<GetAvailableSerialPortsResponse, ErrorMessages> response)
        {
            this._logger.DebugFormat("Executing action {0}", (object)this);
            try
            {
                var result = new GetAvailableSerialPortsResponse();
                // The response is itself the collection of names, so an empty enumeration gives an
                // empty list with status 200.
                result.AddRange(_driveOnlineService.GetAvailableSerialPorts());
                response((HttpStatusCode)200, result);
            }
            catch (Exception e)
            {
                _logger.Fatal($"Exception occured when reading COM port names {e}");
                // Sends an empty list rather than an error payload, so the reply has the same
                // shape as on success.
                response((HttpStatusCode)500, new GetAvailableSerialPortsResponse());
            }
        }

        #endregion
            
    }
}
