/*
 * The reply is itself a list of strings, with no wrapper fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetAvailableSerialPortsResponse : List<string>
    {

    }
}
