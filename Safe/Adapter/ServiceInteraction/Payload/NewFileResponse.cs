/*
 * Empty data contract with no members, so it serializes with no fields.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class NewFileResponse
    {
    }
}
