/*
 * Data contract of three strings, name, value and unit, each a plain property. The value is kept
 * as text rather than a number, so numeric use needs parsing by the reader, and unit may be null
 * or empty.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics
{
    [DataContract]
    public class FaultExtraInfo
    {
        private string _name;

        [DataMember(Name = "name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        private string _value;

        [DataMember(Name = "value")]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        private string _unit;

        [DataMember(Name = "unit")]
        public string Unit
        {
            get { return this._unit; }
            set { this._unit = value; }
        }
    }
}
