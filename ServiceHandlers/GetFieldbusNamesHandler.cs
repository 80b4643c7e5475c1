/*
 * Answers the fieldbus-names request by asking the fieldbus source for its plugins, converting
 * each one to a data-link name, and returning the list. No error path is taken here.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
namespace ServiceHandlers
{
    public class GetFieldbusNamesHandler : ActionHandlerBase<GetFieldbusNamesRequest, GetFieldbusNamesResponse>
    {
        private readonly FieldbusSource  _fieldbusSource;
        private readonly ILogger         _logger;


        public GetFieldbusNamesHandler(FieldbusSource fieldbusSource, ILogger logger                                                                                         )
        : base(ServiceMethodNames.GetFieldbusNames, true, null                                                                                                   )
        {
            _fieldbusSource = fieldbusSource;
            _logger = logger;
        }


        protected override void Execute( GetFieldbusNamesRequest request,                                                       ResponseCallback<GetFieldbusNamesResponse, ErrorMessages> resultHandler                   )
        {
            _logger.Info("Executing action {0}", this);

            var response = new GetFieldbusNamesResponse();

            // Names are added in the plugins' enumeration order. If there are no plugins, the
            // response is an empty list that is still sent with OK.
            foreach (var connectionKind in _fieldbusSource.GetFieldbusPlugins())
            {
                // The logger is passed to the converter along with each plugin value.
                response.Add(DataLinkConverter.ToDataLinkName(connectionKind, _logger));
            }

            // Always reports OK with a null error object once the loop finishes.
            resultHandler(HttpStatusCode.OK, response, null);
        }
    }
}
