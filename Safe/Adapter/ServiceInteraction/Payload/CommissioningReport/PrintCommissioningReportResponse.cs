using System.Linq;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.CommissioningReport
{
    /// <summary>
    /// Response data from printing the commissioning report
    /// </summary>
    [DataContract]
    public class PrintCommissioningReportResponse
    {
        
    }
}
