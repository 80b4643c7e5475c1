/*
 * Creates a variable request addressed to a DDCP parameter by number, index and sub-index.
 */
namespace App {

    public class DdcpVariableRequest : VariableRequest {
        public DdcpVariableRequest(ushort parameterNumber, byte index, ushort dataType, string formatter, byte subIndex = 0) : 
                base(new DdcpParameterAddress(parameterNumber, index, subIndex, 0, false), dataType, formatter) {
        }
    }
}
