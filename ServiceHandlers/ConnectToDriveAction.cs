/*
 * Handles the connectToDrive action. It closes any open protocol reader on the shared container
 * source and converts the request's data link to a connection kind. It then opens a TCP, USB or
 * serial connection using the request's port or address and baud rate. The outcome depends on
 * whether a reader exists afterwards. On success, the shared communication settings are updated
 * for the chosen kind and the callback gets OK; otherwise it gets InternalServerError with an
 * error key.
 */
using Safe.Adapter.ServiceInteraction.Payload.ConnectToDrive;
using Safe.Adapter.ServiceInteraction.Payload.Error;
using System.Net;

using NativeBridge;
using ConnectionKind = App.SafetyConfig.DataLinkKind;
namespace ServiceHandlers
{
    public class ConnectToDriveAction : ActionHandlerBase<ConnectToDriveRequest, ConnectToDriveResponse>
    {
        private readonly ILogger _logger;
        private readonly ContainerSource _safeProtocol;
        private CommunicationSettings _synchronizedServiceInfo;

        public ConnectToDriveAction(ILogger logger, ContainerSource safeProtocol, CommunicationSettings synchronizedServiceInfo)
            : base("connectToDrive", true, null)
        {
            _logger = logger;
            _safeProtocol = safeProtocol;
            _synchronizedServiceInfo = synchronizedServiceInfo;
        }

        protected override void Execute(ConnectToDriveRequest request, ResponseCallback<ConnectToDriveResponse, ErrorMessages> resultCallback)
        {
            _logger.Info("Executing action {0}", this);

            // Any existing reader is closed before connecting again, so each request starts a new
            // connection.
            if (_safeProtocol.SafeProtocolReader != null)
            {
                _safeProtocol.Close();
            }

            var communicationMedia = DataLinkConverter.ToDataLinkType(request.Datalink);
            // Starts as NOTOK, so a medium that falls to the default case and never calls Connect
            // reports the generic connect error.
            ConnectResult connectResult = ConnectResult.NOTOK;

            switch (communicationMedia)
            {
                case ConnectionKind.TCP:

                    _safeProtocol.Connect(request.PortOrIp, request.BaudRate, out connectResult);
                    
                    break;
                case ConnectionKind.USB:

                     bool result = _safeProtocol.Connect(request.PortOrIp, out connectResult); 

                    break;
                case ConnectionKind.SERIAL:

                    int baud = request.BaudRate;
                    // A baud rate of 0 is replaced by 50 before connecting; any other value is
                    // passed through unchanged.
                    if (baud == 0)
                    {
                        baud = 50;
                    }
                    // PortOrIp must hold a number here, because int.Parse throws FormatException
                    // for non-numeric text before any connect attempt.
                    bool serialResult = _safeProtocol.Connect(int.Parse(request.PortOrIp), baud, out connectResult);

                    break;
                default:
                    _logger.Warn("Media {0} not supported", communicationMedia);
                    break;
            }

            // Success is judged by whether a reader is present after the attempt, not by
            // connectResult or the booleans that Connect returns.
            if (_safeProtocol.SafeProtocolReader != null)
            {
                // Only the three handled kinds update the shared settings. TCP and SERIAL store
                // PortOrIp as Interface, USB stores it as Serial, and only TCP also copies the
                // baud rate.
                switch (communicationMedia)
                {
                    case ConnectionKind.TCP:
                        _synchronizedServiceInfo.AdapterType = ConnectionTypes.SerialConnection;
                        _synchronizedServiceInfo.Interface = request.PortOrIp;
                        _synchronizedServiceInfo.BaudRate = request.BaudRate;
                        break;
                    case ConnectionKind.USB:
                        _synchronizedServiceInfo.AdapterType = ConnectionTypes.EthernetConnection;
                        _synchronizedServiceInfo.Serial = request.PortOrIp;
                        break;
                    case ConnectionKind.SERIAL:
                        _synchronizedServiceInfo.AdapterType = ConnectionTypes.CanConnection;
                        _synchronizedServiceInfo.Interface = request.PortOrIp;
                        break;
                }

                resultCallback(HttpStatusCode.OK, new ConnectToDriveResponse(), null);
            }
            else
            {
                var message = "ERROR.CONNECT_TO_DRIVE";
                // Only NotSupportedBySafety gets its own key; every other result, including NOTOK,
                // maps to the generic connect error, with PortOrIp passed as the message argument.
                if (connectResult == ConnectResult.NotSupportedBySafety)
                {
                    message = "ERROR.CONNECT_NO_SAFETY_SUPPORT";
                }

                resultCallback(HttpStatusCode.InternalServerError, new ConnectToDriveResponse(),
                    new ErrorMessages
                    {
                        Errors = ErrorFactory.CreateMessageList(message, new[] { request.PortOrIp })
                    });
            }
        }
    }
}
