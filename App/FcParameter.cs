/*
 * Holds the values that identify one parameter for the IFcParameter interface: the parameter
 * number, the instance index, the data type and a conversion index. Each value is a plain field
 * behind a get/set property.
 */
namespace App {
    public class FcParameter : GARDEZO.Core.Transport.FC.Parameter.IFcParameter {
        private short m_conversionIndex;
        private byte m_dataType;
        private byte m_parameterIndex;
        private ushort m_parameterNumber;
        /// <summary>
        /// The argument names differ from the properties: parameterId goes to ParameterNumber and
        /// instance goes to ParameterIndex. ConversionIndex is not set here and stays 0 until it is
        /// assigned.
        /// </summary>
        public FcParameter(ushort parameterId, byte instance, byte dataType) {
            ParameterIndex = instance;
            ParameterNumber = parameterId;
            DataType = dataType;
        }
        public short ConversionIndex {
            get {
                return this.m_conversionIndex;
            }
            set {
                this.m_conversionIndex = value;
            }
        }
        public byte DataType {
            get {
                return this.m_dataType;
            }
            set {
                this.m_dataType = value;
            }
        }
        public byte ParameterIndex {
            get {
                return this.m_parameterIndex;
            }
            set {
                this.m_parameterIndex = value;
            }
        }
        public ushort ParameterNumber {
            get {
                return this.m_parameterNumber;
            }
            set {
                this.m_parameterNumber = value;
            }
        }
    }
}
