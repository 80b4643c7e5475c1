using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    /// <summary>
    /// Base for variable values that live inside a shared data array at a given offset and length,
    /// with scaling driven by a numeric formatter code.
    /// </summary>
    public abstract class VariableValueBase : GARDEZO.Core.Common.Variable.IVariableValue, GARDEZO.Core.Platform.Data.Collection.ICollection<GARDEZO.Core.Common.Variable.IVariableValue>
    {
        #region <--- Members --->

        private byte[] valueBuffer;


        /// <summary>
        /// <para>Starting index of the variables unformatted value in the objects' data array.</para>
        /// </summary>
        protected readonly int valueOffset;

        /// <summary>
        /// <para>Length of the variables unformatted value inside the objects' data array.</para>
        /// </summary>
        private readonly int valueLength;

        /// <summary>
        /// <para>Flag whether to invert the endian of the data.</para>
        /// </summary>
        protected readonly bool isLittleEndian;


        /// <summary>
        /// Datatype of the variable.
        /// </summary>
        private ushort dataType;

        /// <summary>
        /// Field representing the date and time value of the variable, if unsupported, null
        /// </summary>
        private DateTime? valueAsDateTime;

        /// <summary>
        /// Field representing the timespan value of this variable, if unsupported, null
        /// </summary>
        private TimeSpan? valueAsTimeSpan;

        /// <summary>
        /// Field representing the attributes of this variable.
        /// </summary>
        private GARDEZO.Core.Common.Variable.VariableAttributes attributes;


        /// <summary>
        /// Metadata:  The default value formatter.
        /// </summary>
        private string defaultFormatter;

        /// <summary>
        /// Metadata:  The display name of the variable.
        /// </summary>
        private string name;

        #endregion

        #region <--- Properties --->

        /// <summary>
        /// Gets whether there is an external formatter resolved for this variable.
        /// </summary>
        protected abstract bool IsBinaryValue { get; }
        /// <summary>
        /// Gets whether the variable is of string type.
        /// </summary>
        protected abstract bool IsStringValue { get; }
        /// <summary>
        /// Gets whether the variable is a binary type.
        /// </summary>
        protected abstract bool IsRawValue { get; }

        public abstract object UnformattedValue { get; set; }

        #endregion

        protected VariableValueBase(ushort dataType, bool littleEndian, byte[] buffer = null, int offset = 0, int length = 0, string defaultFormatter = null)
        {
            valueLength = length;
            // Offset is taken only with a caller buffer; without one the value starts at index 0
            // of its own lazily created buffer.
            if (buffer != null)
            {
                ValueBuffer = buffer;
                valueOffset = offset;
            }
            isLittleEndian = littleEndian;
            DefaultFormatter = defaultFormatter;
            DataType = dataType;
        }

        protected byte[] ValueBuffer
        {
            get
            {
                // Allocated lazily at BufferSize when no buffer was passed in, so a standalone
                // value gets its own zeroed storage of the declared length.
                if (valueBuffer == null)
                    valueBuffer = new byte[BufferSize];
                return valueBuffer;
            }
            set
            {
                valueBuffer = value;
            }
        }

        public ushort DataType
        {
            get { return dataType; }
            private set { dataType = value; }
        }

        public virtual byte[] ValueAsBinary
        {
            get
            {
                byte[] result = new byte[BufferSize];
                int count = result.Length;
                // Clamps the copy to what remains after valueOffset so a buffer shorter than
                // BufferSize is read without overrun; the rest of the result stays zero.
                if (ValueBuffer.Length - valueOffset < count)
                    count = ValueBuffer.Length - valueOffset;
                // A terminated value that fills the whole result loses its last byte so the
                // terminator slot stays zero; a shorter copy from a truncated buffer already
                // leaves trailing zeros.
                if (HasTerminator && count > 0 && count == result.Length)
                    count--;
                System.Buffer.BlockCopy(ValueBuffer, valueOffset, result, 0, count);
                return result;
            }
            set
            {
                int count = BufferSize;
                if (ValueBuffer.Length - valueOffset < count)
                    count = ValueBuffer.Length - valueOffset;
                // Unlike the getter, the terminator byte is always held back when writing, so a
                // value of BufferSize bytes has its last byte dropped and the buffer's final byte
                // is left untouched.
                if (HasTerminator && count > 0)
                    count--;
                EndianBitConverter.WriteBytes(ValueBuffer, valueOffset, value, 0, count);
            }
        }

        public virtual DateTime? ValueAsDateTime
        {
            get { return valueAsDateTime; }
            set { valueAsDateTime = value; }
        }

        public virtual TimeSpan? ValueAsTimeSpan
        {
            get { return valueAsTimeSpan; }
            set { valueAsTimeSpan = value; }
        }

        public GARDEZO.Core.Common.Variable.VariableAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public virtual string ValueAsString
        {
            get
            {
                // String and binary values bypass scaling; everything else goes through
                // ValueAsDouble and the default formatter's decimal places.
                if (IsStringValue || IsBinaryValue)
                    return UnformattedValue.ToString();
                return ValueAsDouble.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                if (IsStringValue || IsBinaryValue)
                {
                    UnformattedValue = value;
                    return;
                }
                // Parsed with the invariant culture so "12.5" is read the same way on every
                // machine, then scaled back to the raw value.
                ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        public virtual double ValueAsDouble
        {
            // Reads divide by 10^decimals and writes multiply, so the two directions are inverse
            // for integer raw values.
            get { return ScaledToDouble(ParseDecimalPlaces(DefaultFormatter), true); }
            set { SetScaledValue(value, ParseDecimalPlaces(DefaultFormatter), false); }
        }

        public virtual string GetFormattedValue(string formatter = null)
        {
            // String values are returned as is; numeric formatting does not apply to them.
            if (UnformattedValue is string)
                return (string)UnformattedValue;

            string format = formatter ?? DefaultFormatter;
            ushort formatCode;
            // A non-numeric formatter falls back to invariant-culture text so the decimal
            // separator does not depend on the machine's culture.
            if (!ushort.TryParse(format, out formatCode))
            {
                if (UnformattedValue is double)
                    return ((double)UnformattedValue).ToString(CultureInfo.InvariantCulture);
                if (UnformattedValue is decimal)
                    return ((decimal)UnformattedValue).ToString(CultureInfo.InvariantCulture);
                if (UnformattedValue is float)
                    return ((float)UnformattedValue).ToString(CultureInfo.InvariantCulture);
                return UnformattedValue.ToString();
            }

            // Unlike ParseDecimalPlaces, any numeric code counts here, so "3" yields three
            // decimals and "20" yields none.
            int decimals = formatCode % 10;
            double value = ScaledToDouble(decimals, true);
            return TruncateDecimals(value.ToString(CultureInfo.InvariantCulture), decimals);
        }

        public virtual string DefaultFormatter
        {
            get { return defaultFormatter; }
            private set { defaultFormatter = value; }
        }

        public string Name
        {
            get { return name; }
            protected set { name = value; }
        }

        public virtual GARDEZO.Core.Common.Variable.IVariableValue this[int index]
        {
            get { throw new NotSupportedException(EncodedStrings.DecodeString(36922)); }
        }

        public virtual GARDEZO.Core.Common.Variable.IVariableValue this[string member]
        {
            get { throw new NotSupportedException(EncodedStrings.DecodeString(36922)); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual bool Contains(string name)
        {
            return false;
        }

        /// <summary>
        /// Defaults to the length passed to the constructor; subclasses may override it with the
        /// size their data type needs.
        /// </summary>
        protected virtual int BufferSize
        {
            get { return valueLength; }
        }

        protected virtual bool HasTerminator
        {
            get { return false; }
        }

        protected static int ParseDecimalPlaces(string formatter)
        {
            ushort formatCode;
            // Only codes above 10 carry decimal places, taken from the last digit: "12" gives 2,
            // "105" gives 5, while "7", "10" or a non-numeric formatter give 0.
            if (formatter != null && ushort.TryParse(formatter, out formatCode) && formatCode > 10)
                return formatCode % 10;
            return 0;
        }

        protected double ScaledToDouble(int decimals = 0, bool divide = true)
        {
            // Floating-point values are already in engineering units and are returned unscaled;
            // only integer raw values are shifted by the decimal places.
            if (decimals == 0 || UnformattedValue is float || UnformattedValue is double || UnformattedValue is decimal)
                return Convert.ToDouble(UnformattedValue);

            double factor = Math.Pow(10d, decimals);
            // Unsigned and signed raw values are widened separately so that neither a large ulong
            // nor a negative long loses its sign or range on the way to double.
            if (UnformattedValue is byte || UnformattedValue is ushort || UnformattedValue is uint || UnformattedValue is ulong)
            {
                ulong raw = Convert.ToUInt64(UnformattedValue);
                // With 2 decimals a raw 1234 reads as 12.34 when dividing, or 123400 when
                // multiplying.
                return divide ? raw / factor : raw * factor;
            }
            if (UnformattedValue is sbyte || UnformattedValue is short || UnformattedValue is int || UnformattedValue is long)
            {
                long raw = Convert.ToInt64(UnformattedValue);
                return divide ? raw / factor : raw * factor;
            }
            return Convert.ToDouble(UnformattedValue);
        }

        protected void SetScaledValue(double value, int decimals = 0, bool divide = false)
        {
            // Keeps float, double and decimal values unscaled, mirroring ScaledToDouble so a read
            // followed by a write returns the same number.
            if (decimals == 0 || UnformattedValue is float || UnformattedValue is double || UnformattedValue is decimal)
            {
                UnformattedValue = value;
                return;
            }

            double factor = Math.Pow(10d, decimals);
            // Writing 12.34 with 2 decimals and divide false stores 1234 as a double; the concrete
            // UnformattedValue setter decides how it is narrowed to the raw type.
            UnformattedValue = divide ? value / factor : value * factor;
        }

        private string TruncateDecimals(string value, int decimals)
        {
            string separator = NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
            if (value.IndexOf('E') >= 0)
                value = decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            if (value.Contains(separator))
            {
                // Cuts the string right after the requested number of digits instead of rounding:
                // "12.3456" with 2 decimals becomes "12.34".
                int end = value.IndexOf(separator, StringComparison.Ordinal) + decimals + 1;
                if (value.Length > end)
                    value = value.Remove(end);
            }

            // Going through decimal reformats with exactly the requested digit count, so short
            // fractions are padded out rather than left as produced by double.ToString.
            decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return number.ToString(EncodedStrings.DecodeString(37003) + decimals.ToString(), CultureInfo.InvariantCulture);
        }

    }

    /// <summary>
    /// Issues control commands through device object 10; every request and reply uses the byte
    /// order chosen at construction, except the reset command code.
    /// </summary>
    public class DeviceControl : ObjectVersionReader, GARDEZO.Core.Transport.HMI.Object.IInitObject {
        protected enum CommandCode2 : int {
            Reset = 1,
            SetActiveApplication = 2,
            GetActiveApplication = 3,
            Command4 = 4,
            Command5 = 5,
            GetDeviceData = 6,
            Command7 = 7,
            Command8 = 8,
            Command9 = 9,
            Command10 = 10,
            Command11 = 11,
            Command12 = 12,
            Command13 = 13,
            Command14 = 14,
            Command15 = 15,
            SoftwarePackageName = 16,
            GetPowerUnitState = 20
        }
        public DeviceControl(GARDEZO.Core.Transport.HMI.ISyncDeviceProtocol deviceProtocol, GARDEZO.Core.Common.Logger.ILogger deviceLogger, bool littleEndian=false) : base(deviceProtocol, deviceLogger, littleEndian) {}
        /// <summary>
        /// Obtains the protocol version implemented on the target device
        /// </summary>
        /// <param name="version">Protocol Version obtained from the target device</param>
        /// <param name="status">Returned status. If no communication error it will always be zero</param>
        /// <returns></returns>
        public Boolean GetVersion(out byte version, out short status) {
            // Queries the version through object 10, the object every command in this class
            // addresses.
            return GetVersion(10, out version, out status);
        }
        /// <summary>
        /// Obtains the device identification data for a selected device
        /// </summary>
        /// <param name="deviceNumber">Device for which identification data will be requested</param>
        /// <param name="identification">Identification data if there is no communication error</param>
        /// <param name="status">Returned status. If no communication error it will always be zero</param>
        /// <returns></returns>
        public Boolean GetDeviceData(GARDEZO.Core.Transport.HMI.Object.TypeOfDevice deviceNumber, out GARDEZO.Core.Common.Identification.IIdentificationStructure identification, out short status)
        {
            return GetDeviceData((ushort)deviceNumber, out identification, out status);
        }

        /// <summary>
        /// Used for requesting name of PC SW communicating with PLC
        /// </summary>
        /// <param name="name">Software name if there is no communication error</param>
        /// <param name="status">Returned status</param>
        /// <returns></returns>
        public bool GetSoftwarePackageName(out string name, out short status)
        {
            // Each request starts with the 16-bit command code; responses start with a 16-bit
            // status where zero means success.
            byte[] data = new byte[2];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.SoftwarePackageName, isLittleEndian);
            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendRead(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);

            if (status != 0) {
                LogError(EncodedStrings.DecodeString(37006), null);
                name = null;
                return false;
            }

            // The name is read as a C string starting right after the two status bytes.
            name = EndianBitConverter.ReadCString(response.Data, 2, 0);
            return true;
        }

        /// <summary>
        /// Used for notifying PLC about software package communicating with PLC
        /// </summary>
        /// <param name="name">Software name</param>
        /// <param name="status">Returned status</param>
        /// <returns></returns>
        public bool SetSoftwarePackageName(string name, out short status )
        {
            byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(name);
            // Two bytes for the command code, the UTF-8 name, and one extra byte for the zero
            // terminator.
            byte[] data = new byte[nameBytes.Length + 3];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.SoftwarePackageName, isLittleEndian);
            EndianBitConverter.WriteBytes(data, 2, nameBytes, 0, 0);
            // Terminates the name so the device can find its end; the array is already zeroed, so
            // this makes the rule explicit.
            data[data.Length - 1] = 0;


            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendWriteWithResponse(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);

            if (status != 0) {
                LogError(EncodedStrings.DecodeString(37051), null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for requesting active PLC directory and application number
        /// </summary>
        /// <param name="application">Active application </param>
        /// <param name="directory">Active Directory</param>
        /// <param name="status">Returned status. If no communication error it will always be zero</param>
        /// <returns></returns>
        public bool GetActiveApplication(out byte application, out byte directory, out short status)
        {
            application = 0;
            directory = 0;

            byte[] data = new byte[2];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.GetActiveApplication, isLittleEndian);
            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendRead(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);

            if (status != 0) {
                LogError(EncodedStrings.DecodeString(37096), null);
                return false;
            }

            // Directory comes before application in the response, right after the status word.
            directory = response.Data[2];
            application = response.Data[3];

            return true;
        }

        /// <summary>
        /// Used for getting current state of Power Unit 
        /// </summary>
        /// <returns>Current state of Power Unit </returns>
        public PowerUnitState GetPowerUnitState()
        {
            byte[] data = new byte[2];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.GetPowerUnitState, isLittleEndian);
            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendRead(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            // The status word itself is interpreted as the power unit state; there is no separate
            // error check here.
            return (PowerUnitState)EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);
        }

        /// <summary>
        /// Obtains the device identification data for a selected device
        /// </summary>
        /// <param name="deviceNumber">Device for which identification data will be requested</param>
        /// <param name="identification">Identification data if there is no communication error</param>
        /// <param name="status">Returned status. If no communication error it will always be zero</param>
        /// <returns></returns>
        public bool GetDeviceData(ushort deviceNumber, out GARDEZO.Core.Common.Identification.IIdentificationStructure identification, out short status)
        {
            byte[] data = new byte[4];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.GetDeviceData, isLittleEndian);
            // The device number follows the command code in the same byte order.
            EndianBitConverter.WriteUInt16(data, 2, deviceNumber, isLittleEndian);
            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendRead(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);

            status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);
            if (status != 0) {
                LogError(EncodedStrings.DecodeString(37137), status.ToString());
                identification = null;
                return false;
            }

            // Identification data is parsed from the bytes after the status word.
            identification = new IdentificationData(response.Data, 2, isLittleEndian);
            return true;
        }

        /// <summary>
        /// Resets an initialization object. Useful to get communication to PLC after RAM clear or other error
        /// </summary>
        /// <returns></returns>
        public Boolean ResetDevice()
        { 
            byte[] data = new byte[2];
            // The command code is always written big-endian here, whatever isLittleEndian says,
            // while the reply status is read with the configured byte order.
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.Reset, false);
            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendWriteWithResponse(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            // Success requires the reply to come from object 10 and carry a zero status; a reply
            // from any other object counts as failure.
            if (response.Object == 10)
                return EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian) == 0;

            return false;
        }
        /// <summary>
        /// Helper function for getting vector definitions
        /// </summary>
        /// <param name="vectorDefsList">Returned definitions will be accessible via this list</param>
        /// <returns>Return true if vector definitions retrieval is Ok</returns>
        public virtual Boolean GetFirmwareVectorDef(out List<IVectorDefinition> vectorDefsList)
        {
            // The base class provides no vector definitions; the list is null and the result false
            // unless a subclass overrides this.
            vectorDefsList = null;
            return false;
        }

        /// <summary>
        /// Activating of selected PLC directory and application
        /// </summary>
        /// <param name="applicationNumber">Application to Activate</param>
        /// <param name="status">Returned status</param>
        /// <returns></returns>
        public bool SetActiveApplication(byte applicationNumber, out short status)
        {
            byte[] data = new byte[4];
            EndianBitConverter.WriteUInt16(data, 0, (ushort)CommandCode2.SetActiveApplication, isLittleEndian);
            // Byte 2 is set to 1 before the application number; the method exposes no directory
            // parameter.
            data[2] = 1;
            EndianBitConverter.WriteByte(data, 3, applicationNumber, isLittleEndian);

            GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage response;
            protocol.SendWriteWithResponse(new GARDEZO.Core.Transport.HMI.DeviceProtocolMessage(10, data, GARDEZO.Core.Transport.HMI.MessageType.ANSWER), out response, 0);
            status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);

            if (status != 0) {
                LogError(EncodedStrings.DecodeString(37164), status.ToString());
                return false;
            }

            return true;
        }

    }

    /// <summary>
    /// Holds the protocol, logger and byte order shared by all command classes; all three are fixed
    /// at construction.
    /// </summary>
    public abstract class ProtocolCommandBase {
        /// <summary>
        /// Flag to enable / disable endian swapping
        /// </summary>
        protected readonly bool isLittleEndian;

        /// <summary>
        /// Entry point for sending requests to target HW
        /// </summary>
        protected readonly GARDEZO.Core.Transport.HMI.ISyncDeviceProtocol protocol;

        /// <summary>
        /// Logger used for error messages
        /// </summary>
        protected readonly GARDEZO.Core.Common.Logger.ILogger logger;

        protected ProtocolCommandBase(GARDEZO.Core.Transport.HMI.ISyncDeviceProtocol deviceProtocol, GARDEZO.Core.Common.Logger.ILogger deviceLogger, bool littleEndian = false) {
            protocol = deviceProtocol;
            logger = deviceLogger;
            isLittleEndian = littleEndian;
        }

        protected void LogError(string message, string detail = null) {
            // Picks the format with only the message when there is no detail, and the two-argument
            // format otherwise.
            if (detail == null) {
                logger.ErrorWithFormat(EncodedStrings.DecodeString(37205), new object[]{message});
                return;
            }

            logger.ErrorWithFormat(EncodedStrings.DecodeString(37282), new object[]{message, detail});
        }
    }
}
