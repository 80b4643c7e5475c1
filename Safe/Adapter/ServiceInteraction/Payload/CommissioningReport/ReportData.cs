using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.CommissioningReport
{
    /// <summary>
    /// The report contents
    /// </summary>
    [DataContract]
    public class ReportData
    {
        /// <summary>
        /// Holds the whole HTML page as base 64 text, so its length grows by about a third over the
        /// raw HTML.
        /// </summary>
        private string htmlbase64_v;

        /// <summary>
        /// Gets or sets the HTML file encoded as a .NET base 64 string
        /// </summary>
        /// <value>The HTML.</value>
        [DataMember(Name = "htmlBase64")]
        public string HtmlBase64
        {
            get { return htmlbase64_v; }
            set { htmlbase64_v = value; }
        }
    }
}
