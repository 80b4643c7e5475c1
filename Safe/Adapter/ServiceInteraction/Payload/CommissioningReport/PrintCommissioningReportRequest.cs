using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.CommissioningReport
{
    /// <summary>
    /// This class is used to send the commissioning report to be printed to service base
    /// </summary>
    [DataContract]
    public class PrintCommissioningReportRequest
    {
        /// <summary>
        /// Null unless set; the report contents are the only payload of a print request.
        /// </summary>
        private ReportData report_v;

        /// <summary>
        /// Gets or sets the report.
        /// </summary>
        /// <value>The report.</value>
        [DataMember(Name = "report")]
        public ReportData Report
        {
            get { return report_v; }
            set { report_v = value; }
        }
    }
}
