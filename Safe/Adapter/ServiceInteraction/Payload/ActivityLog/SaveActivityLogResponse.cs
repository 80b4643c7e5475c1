/*
 * Empty data contract, so a save reply carries no members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ActivityLog
{
    [DataContract]
    public class SaveActivityLogResponse
    {
    }
}
