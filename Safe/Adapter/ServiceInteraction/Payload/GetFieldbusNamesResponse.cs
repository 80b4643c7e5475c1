/*
 * Defines the empty request and the string-list response used to list fieldbus names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetFieldbusNamesRequest
    {}

    [DataContract]
    public class GetFieldbusNamesResponse : List<string>
    {}
}
