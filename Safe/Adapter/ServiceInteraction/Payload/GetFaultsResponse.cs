/*
 * Table-shaped data contract: a list of header strings and a list of FaultRow entries, each row
 * with its own column strings and extra info.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetFaultsResponse
    {
        /// <summary>
        /// Both lists start empty so a builder can Add to them. Nothing here checks that a row's
        /// column count matches Headers.
        /// </summary>
        public GetFaultsResponse()
        {
            this.Headers = new List<string>();
            this.Rows = new List<FaultRow>();
        }

        private List<string> _headers;

        [DataMember(Name = "headers")]
        public List<string> Headers
        {
            get { return this._headers; }
            set { this._headers = value; }
        }
       
        private List<FaultRow> _rows;

        [DataMember(Name = "rows")]
        public List<FaultRow> Rows
        {
            get { return this._rows; }
            set { this._rows = value; }
        }
    }
}
