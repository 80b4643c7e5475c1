/*
 * Empty data contract sent to ask for the default save directory.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DefaultSaveDirectoryRequest
    {
    }
}
