/*
 * Empty request contract asking for the drive's online status; carries nothing.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DriveOnlineStatusRequest
    {
    }
}
