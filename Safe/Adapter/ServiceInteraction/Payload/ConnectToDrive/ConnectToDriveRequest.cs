/*
 * Connection request with no fields of its own; it sends the inherited fieldbus, portOrIp and
 * baudRate settings.
 */
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Base;

namespace Safe.Adapter.ServiceInteraction.Payload.ConnectToDrive
{
    [DataContract]
    public class ConnectToDriveRequest : ConnectionSettings
    {

    }
}
