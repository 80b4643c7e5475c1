/*
 * The response is itself a list of DriveInfoNode roots, each heading its own tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetDriveInfoForCommissioningReportResponse : List<DriveInfoNode>
    {
    }
}
