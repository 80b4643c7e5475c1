/*
 * Empty request contract for disconnecting the drive, with no data members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DisconnectDriveRequest
    {
    }
}
