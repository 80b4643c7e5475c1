/*
 * Holds the reference, data type and formatter that identify one variable read. ReadValue passes
 * all three to a variable value service in a single call.
 */
namespace App {
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Common.Return;
    using GARDEZO.Core.Transport.DDCP.Control;
    using GARDEZO.Core.Variable;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Common.Variable;
    using GARDEZO.Core.Drive.Data;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Transport.DDCP.Alarms;


    public class VariableRequest {
        private GARDEZO.Core.Common.Reference.IReference reference;
        private ushort dataType;
        private string formatter;
        
        public VariableRequest(GARDEZO.Core.Common.Reference.IReference reference, ushort dataType, string formatter, byte subIndex = 0) {
            this.Reference = reference;
            this.DataType = dataType;
            this.Formatter = formatter;
        }
        
        /// <summary>
        /// Settable after construction, so a request can be redirected and reused; ReadValue uses
        /// whatever values are current when it is called.
        /// </summary>
        public GARDEZO.Core.Common.Reference.IReference Reference {
            get {
                return this.reference;
            }
            set {
                this.reference = value;
            }
        }
        
        public ushort DataType {
            get {
                return this.dataType;
            }
            set {
                this.dataType = value;
            }
        }
        
        public string Formatter {
            get {
                return this.formatter;
            }
            set {
                this.formatter = value;
            }
        }
        
        /// <summary>
        /// Returns the service result as is, so callers must check Ok before using Value.
        /// </summary>
        public static GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> ReadValue(GARDEZO.Core.Variable.IVariableValueService variableValueService, VariableRequest request) {
            return variableValueService.GetVariableValue(request.Reference, request.DataType, request.Formatter);
        }
    }
}
