/*
 * Holds one device variable as bytes and converts it to and from numbers, strings, dates and time
 * spans, with a formatter string steering each conversion. Raw reads and writes go through
 * DataCodec using the value offset, endianness and BufferSize, while date and time types are
 * handed to DeviceClock. A non-empty default formatter sends ValueAsString through this class's
 * own formatting and parsing. ValueAsDouble reads that formatter as a signed digit count, which
 * ScaledToDouble and SetScaledValue map onto the base class's scaling overloads. GetFormattedValue
 * picks one output form by checking type and formatter in a fixed order.
 */
using System;
using GARDEZO.Core.Variable;

namespace App
{
    public class FormattedVariable : VariableValueBase
    {
        private readonly int formatterOverride;

        public FormattedVariable(UInt16 dataType, Boolean trace, byte[] data = null, int offset = 0, int size = 0, string formatter = null, string reference = null)
            : base(dataType, trace, data, offset, size, formatter)
        {
            // The size argument doubles as a size override: when non-zero, or for text types, it
            // becomes the buffer size instead of the data type's size.
            this.formatterOverride = size;
            this.Name = reference;
        }

        #region Overrides of VariableValue

        protected override bool IsBinaryValue
        {
            // True whenever a default formatter is set, whatever the data type. ValueAsString uses
            // it to choose between this class's formatting and the base class's.
            get { return !String.IsNullOrEmpty(DefaultFormatter); }
        }

        protected override bool IsStringValue
        {
            get { return DataCodec.IsTextType(DataType); }
        }

        protected override bool IsRawValue
        {
            get { return false; }
        }

        public override object UnformattedValue
        {
            // Both directions work directly on ValueBuffer at valueOffset and pass BufferSize, so
            // text and size-overridden values use their own length.
            get { return DataCodec.ReadValue(ValueBuffer, valueOffset, DataType, isLittleEndian, BufferSize); }
            set { DataCodec.WriteValue(ValueBuffer, valueOffset, DataType, isLittleEndian, value, BufferSize); }
        }

        public override double ValueAsDouble
        {
            // DefaultFormatter is read as a digit count, and null gives 0. A non-numeric formatter
            // such as "Z" makes Convert.ToInt32 throw a FormatException.
            get { return ScaledToDouble(Convert.ToInt32(DefaultFormatter)); }
            set { SetScaledValue(value, Convert.ToInt32(DefaultFormatter)); }
        }

        public override DateTime? ValueAsDateTime
        {
            get
            {
                // Only extended types that are not timestamps carry a date; timestamp types are
                // served by ValueAsTimeSpan.
                if (DataCodec.IsExtendedType(DataType) && !DataCodec.IsTimestampType(DataType))
                {
                    return new DeviceClock(ValueAsBinary, DataType, isLittleEndian).ReadDateTime();
                }

                return null;
            }
            set
            {
                if (DataCodec.IsExtendedType(DataType))
                {
                    if (!DataCodec.IsTimestampType(DataType) && value != null)
                    {
                        ValueAsBinary = new DeviceClock(ValueAsBinary, DataType, isLittleEndian).WriteDateTime(value.Value);
                    }
                }
            }
        }

        public override TimeSpan? ValueAsTimeSpan
        {
            get { return DataCodec.IsTimestampType(DataType) ? new DeviceClock(ValueAsBinary, DataType, isLittleEndian).ReadTimeSpan() : (TimeSpan?)null; }
            set
            {
                if (DataCodec.IsTimestampType(DataType) && value != null)
                {
                    ValueAsBinary = new DeviceClock(ValueAsBinary, DataType, isLittleEndian).WriteTimeSpan(value.Value);
                }
            }
        }

        #region File

        public override string GetFormattedValue(string formatter = null)
        {
            if (DataCodec.IsExtendedType(DataType))
            {
                return new DeviceClock(ValueAsBinary, DataType, isLittleEndian).FormatValue(formatter as string);
            }

            if (DataType == (ushort)FcDataType.RawData)
            {
                // Example: bytes 1A 02 with formatter ":" build "1A:02:", and the trailing
                // separator is cut to give "1A:02". A null formatter appends nothing and gives
                // "1A02".
                var tmpSring = String.Empty;
                foreach (var b in ValueAsBinary)
                {
                    tmpSring += b.ToString("X2") + formatter;
                }

                if (tmpSring.Length > 1 && formatter != null)
                {
                    tmpSring = tmpSring.Remove(tmpSring.Length - formatter.Length, formatter.Length);
                }

                return tmpSring;
            }

            if (formatter == "Z")
            {
                // Example: an unformatted value of 255 gives "0xFF".
                return string.Format("0x{0:X}", UnformattedValue);
            }

            if (formatter == "B")
            {
                var retVal = string.Empty;
                // The binary text is not zero-padded: a one-byte value of 5 gives "101", and the
                // unchecked cast turns -1 in a two-byte type into sixteen ones. Types of any other
                // size throw.
                switch (DataCodec.GetTypeSize(DataType))
                {
                    case 1:
                        retVal += Convert.ToString(unchecked((byte)Convert.ToInt64(UnformattedValue)), 2);
                        break;
                    case 2:
                        retVal += Convert.ToString(unchecked((UInt16)Convert.ToInt64(UnformattedValue)), 2);
                        break;
                    case 4:
                        retVal += Convert.ToString(unchecked((UInt32)Convert.ToInt64(UnformattedValue)), 2);
                        break;
                    default:
                        throw new FormatException(string.Format("Invalid bit count. Bits: {0} Value: {1}", DataType, UnformattedValue));
                }

                return retVal;
            }

            if (UnformattedValue is String)
            {
                return UnformattedValue as string;
            }

            // Remaining numeric values are scaled by the formatter's digit count, where null gives
            // 0. They are printed with the invariant culture, so the decimal separator is a dot.
            var formatAsDouble = ScaledToDouble(Convert.ToInt32(formatter));
            return formatAsDouble.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Parse(string value)
        {
            // Parse is only called from the ValueAsString setter when a default formatter is set.
            // Every branch below therefore sees a non-empty DefaultFormatter.
            if (DataCodec.IsExtendedType(DataType))
            {
                var convertOperator = new DeviceClock(ValueAsBinary, DataType, isLittleEndian);
                var retVal = convertOperator.ParseToBytes(value, DefaultFormatter);
                if (retVal != null)
                {
                    ValueAsBinary = retVal;
                }
                else
                {
                    // A null parse result from DeviceClock becomes an exception, and the stored
                    // bytes are left unchanged.
                    throw new Exception(string.Format("parsing given value {0} as formatted {1} failed!", value, DefaultFormatter));
                }
            }
            else if (DataType == (ushort)FcDataType.RawData)
            {
                // not supported
                throw new NotImplementedException("parsing RAW variableName not supported");
            }
            else if (IsStringValue)
            {
                UnformattedValue = value;
            }
            else if (DefaultFormatter == "Z")
            {
                ValueAsBinary = DataCodec.ParseHex(value, DataType, isLittleEndian);
            }
            else if (DefaultFormatter == "B")
            {
                throw new NotImplementedException("parsing String not supported");
            }
            else
            {
                // Example: "12.5" is read with the invariant culture, then ValueAsDouble passes it
                // to SetScaledValue with DefaultFormatter's digit count.
                ValueAsDouble = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override string ValueAsString
        {
            get
            {
                if (IsBinaryValue)
                {
                    return GetFormattedValue(DefaultFormatter);
                }

                // Without a formatter, date and time types choose their own format letters, and
                // all other types fall back to the base class.
                switch ((FcDataType)DataType)
                {
                    case FcDataType.Timeofday:
                        return GetFormattedValue("D");
                    case FcDataType.TimeofdayWithoutDate:
                    case FcDataType.TimeDifference:
                    case FcDataType.TimeDifferenceWithoutDateIndication:
                        return GetFormattedValue("d");
                    case FcDataType.TimeDifferenceWithDateIndication:
                        return GetFormattedValue();
                    default:
                        return base.ValueAsString;
                }
            }

            set
            {
                if (IsBinaryValue)
                {
                    Parse(value);
                }
                else
                {
                    base.ValueAsString = value;
                }
            }
        }

        #endregion

        protected override int BufferSize
        {
            get { return OverridenDataTypeLength(); }
        }

        private int OverridenDataTypeLength()
        {
            // A text type built with size 0 gets a buffer size of 0 here, not the type size.
            if (formatterOverride != 0 || IsStringValue)
            {
                return formatterOverride;
            }

            return DataCodec.GetTypeSize(DataType);
        }

        private void SetScaledValue(double value, int digitsToLeft)
        {
            // Counts from 1 to 6 pass the flag true. Counts from -1 to -7 pass their absolute
            // value with false. 0 and anything outside these ranges become (0, false); for
            // example, -3 becomes (3, false).
            if (digitsToLeft > 0 && digitsToLeft <= 6)
            {
                SetScaledValue(value, digitsToLeft, true);
            }
            else if (digitsToLeft < 0 && digitsToLeft >= -7)
            {
                SetScaledValue(value, Math.Abs(digitsToLeft), false);
            }
            else
            {
                SetScaledValue(value, 0, false);
            }
        }

        private double ScaledToDouble(int digitsToLeft)
        {
            // Counts from 0 to 6 map to (n, false) and counts from -1 to -7 to (|n|, true).
            // Anything else maps to (0, true); for example, 9 becomes (0, true).
            if (digitsToLeft >= 0 && digitsToLeft <= 6)
            {
                return ScaledToDouble(digitsToLeft, false);
            }

            if (digitsToLeft < 0 && digitsToLeft >= -7)
            {
                return ScaledToDouble(Math.Abs(digitsToLeft), true);
            }

            return ScaledToDouble(0, true);
        }

        #endregion
    }
}
