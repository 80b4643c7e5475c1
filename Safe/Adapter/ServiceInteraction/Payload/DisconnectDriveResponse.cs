/*
 * Empty reply contract for a disconnect call, with no data members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DisconnectDriveResponse
    {
    }
}
