/*
 * Empty request contract for listing serial ports; it carries no members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetAvailableSerialPortsRequest
    {
    }
}
