/*
 * Empty reply contract for a connect call, carrying no data members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ConnectToDrive
{
    [DataContract]
    public class ConnectToDriveResponse
    {
    }
}
