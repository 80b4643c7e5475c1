using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ActivityLog
{
    /// <summary>
    /// Request data for reading the activity log
    /// </summary>
    [DataContract]
    public class ReadActivityLogRequest
    {
    }
}
