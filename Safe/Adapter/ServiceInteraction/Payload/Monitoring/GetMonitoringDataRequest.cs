/*
 * Empty request contract for fetching monitoring data; it carries no members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    [DataContract]
    public class GetMonitoringDataRequest
    {
    }
}
