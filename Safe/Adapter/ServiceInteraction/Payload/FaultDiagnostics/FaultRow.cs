/*
 * One row of fault data: a list of column strings plus a list of FaultExtraInfo entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics
{
    [DataContract]
    public class FaultRow
    {
        private List<string> _columns;
        
        /// <summary>
        /// Starts both lists empty so code building a row can call Add directly. DataContract
        /// serializers skip constructors when reading, so a row read without one of these keys
        /// still holds null.
        /// </summary>
        public FaultRow()
        {
            this.Columns = new List<string>();
            this.ExtraInfo = new List<FaultExtraInfo>();
        }

        [DataMember(Name = "columns")]
        public List<string> Columns
        {
            get { return this._columns; }
            set { this._columns = value; }
        } 
        
        private List<FaultExtraInfo> _extraInfo;

        [DataMember(Name = "extraInfo")]
        public List<FaultExtraInfo> ExtraInfo
        {
            get { return this._extraInfo; }
            set { this._extraInfo = value; }
        }
    }
}
