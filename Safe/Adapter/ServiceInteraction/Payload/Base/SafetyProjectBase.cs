/*
 * Data contract pairing a ValidationInfo object with a list of SafetyFunctionValue entries,
 * written under validationInfo and safetyFunctions. Neither is created here, so both are null
 * until assigned or read in.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Project;

namespace Safe.Adapter.ServiceInteraction.Payload.Base
{
    [DataContract]
    public class SafetyProjectBase
    {
        private ValidationInfo _validationInfo;

        [DataMember(Name = "validationInfo")]
        public ValidationInfo ValidationInfo
        {
            get { return this._validationInfo; }
            set { this._validationInfo = value; }
        }        
        
        private IList<SafetyFunctionValue> _safetyFunctionValues;

        /// <summary>
        /// The key safetyFunctions differs from the property name SafetyFunctionValues.
        /// </summary>
        [DataMember(Name = "safetyFunctions")]
        public IList<SafetyFunctionValue> SafetyFunctionValues
        {
            get { return this._safetyFunctionValues; }
            set { this._safetyFunctionValues = value; }
        }        
    }
}
