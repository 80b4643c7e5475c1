using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    /// <summary>
    /// Response data for the Drive Control Service
    /// </summary>
    [DataContract]
    public class DriveControlResponse
    {
    }
}
