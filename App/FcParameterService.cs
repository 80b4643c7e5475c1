/*
 * Reads and writes single device parameters over an FC protocol, converting between the device's
 * 32-bit reply words and invariant-culture strings. A read is routed by parameter number: numbers
 * up to 4095 use a 12-byte ParameterCommandTelegram2, higher ones a LegacyParameterTelegram
 * carrying one address. Both read paths hand the reply to CreateStringValue, which decodes it by
 * data type and scales it by a power of ten taken from ConversionIndex. A write builds a
 * ParameterCommandTelegram2, picks its command with DetermineReadParameterValueType and encodes
 * numbers through CreateUIntValue, which applies the inverse scaling. Results come back as
 * FcReturnResult; conversion failures on reads become error results, while exceptions during a
 * write reach the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.FC.Parameter;
using GARDEZO.Core.Transport.FC.Protocol;
using GARDEZO.Core.Variable;

namespace App
{
    /// <summary>
    /// The Fc Parameter Serivce
    /// </summary>
    public class FcParameterService : IFcParameterService
    {
        #region Private consts

        /// <summary>
        /// The comparison is inclusive, so parameter 4095 still takes ReadValueUntil6Byte and 4096
        /// is the first number sent through the long data field path.
        /// </summary>
        private const Int16 LargeDataFieldBoundary = 4095;

        #endregion

        #region Private Member

        private readonly IFcProtocol _Protocol;
        private readonly IBusDeviceSelector _BusDevice;
        private readonly ILogger _Logger;
        /// <summary>
        /// Only the RawValue bytes returned from reads use this flag; CreateUIntValue encodes
        /// written values with EndianBitConverter.IsLittleEndian instead, so the flag has no effect
        /// on writes.
        /// </summary>
        private readonly bool _IsBigEndian;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="FcParameterService"/> Klasse.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <param name="busDevice">The bus device.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="isBigEndian">if set to <c>true</c> [is big endian].</param>
        public FcParameterService(IFcProtocol protocol, IBusDeviceSelector busDevice, ILogger logger, bool isBigEndian = false)
        {
            // Dependencies are stored as given, with no null checks, so a null protocol, selector
            // or logger fails only when a read or write first uses it.
            _Protocol = protocol;
            _BusDevice = busDevice;
            _Logger = logger;
            _IsBigEndian = isBigEndian;
        }

        #endregion

        #region IFcParameterService Member

        /// <summary>
        /// Reads a parameter from the device with the <see cref="FcTelegram"/> type parameter header. 
        /// The service create the appropriate bussiness logic.
        /// </summary>
        /// <param name="parameterDescription">The parameter description.</param>
        /// <param name="timeout">Timeout in msec to wait for a device response.</param>
        /// <returns>
        /// The reading value
        /// </returns>
        public IFcReturn ReadParameterValue(IFcParameter parameterDescription, int timeout = 0)
        {
            // Bis einschliesslich 4095 kann die einfache Methode genommen werden.
            // Das "Lange Datenfeld" wird erst oberhalb von 4095 genommen
            if (parameterDescription.ParameterNumber <= LargeDataFieldBoundary)
            {
                return this.ReadValueUntil6Byte(parameterDescription, timeout);
            }


            return this.ReadValueFor7ByteAndLonger(parameterDescription, timeout);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Wraps one ParameterAddress, asking for a single element, in a LegacyParameterTelegram
        /// tagged with a request reference taken from the protocol. It builds and executes the
        /// telegram, then converts the first value of the first returned block. Everything runs
        /// inside the try, so any exception is logged and ends as Ok false with OtherError.
        /// </summary>
        private IFcReturn ReadValueFor7ByteAndLonger(IFcParameter parameterDescription, int timeout)
        {
            try
            {
                // Create a ReadParameterLongDataField for ParameterNumber in Parameterdescription 
                ParameterAddress smartByteArray = new ParameterAddress
                {
                    Attribute = ParameterAddress.ParameterAttribute2.Read, 
                    NumberOfElements = 1, 
                    ParameterNumber = parameterDescription.ParameterNumber, 
                    SubIndex = parameterDescription.ParameterIndex
                };

                // Created a Parameter Command for this one Parameterservice
                LegacyParameterTelegram lookup = new LegacyParameterTelegram(_Protocol.GetRequestRef(), LegacyParameterTelegram.ParameterTelegramKind.Read, 0, new[] { smartByteArray });
                // Runs after the address array has been handed to the constructor and before
                // ExecuteParameterCommand sends the telegram.
                lookup.BuildTelegram();

                // Execute the Parameter Command
                var responceParam = _Protocol.ExecuteParameterCommand(lookup);

                // Extract response data.
                var responseData = (responceParam as ParameterBlockList).GetBlock(0).GetValue(0);

                byte[] rawValue_;
                // Convert the response value
                string str = this.CreateStringValue(parameterDescription, responseData, null, null, out rawValue_);
                // CreateStringValue gets null for both the string and its bytes here, so Text and
                // ByteString parameters come back as null and become this exception, which the
                // catch below turns into OtherError. Timeofday and the other byte-field types
                // instead return an empty string with a null RawValue.
                if (str == null)
                {
                    throw new NotImplementedException(string.Format(Messages.X_Datatype_Not_Implemented_Message, parameterDescription.DataType));
                }

                return new FcReturnResult
                {
                    Ok = true,
                    Value = str,
                    RawValue = rawValue_
                };

            }
            catch (Exception ex)
            {
                // Response is set to Error explicitly because responceParam belongs to the try
                // block and is out of scope here; the caller sees only a generic OtherError.
                _Logger.Error(string.Format(Messages.Failure_ParameterNumber_X_Datatype_X, parameterDescription.ParameterNumber, parameterDescription.DataType), ex);
                return new FcReturnResult
                {
                    Ok = false,
                    Response = ParameterResponse.Error,
                    Error = ErrorCode.OtherError
                };
            }
        }


        /// <summary>
        /// Sends a 12-byte telegram in which the command's ParameterIndex receives the
        /// description's ParameterNumber and its SubIndex the description's ParameterIndex.
        /// Building the command and the device call sit outside the try, so their exceptions reach
        /// the caller; only the string conversion is caught. A device error is returned with its
        /// FaultReport before the data type is checked.
        /// </summary>
        private IFcReturn ReadValueUntil6Byte(IFcParameter parameterDescription, int timeout)
        {
            // Parameter COmmand
            // Create a Parameter Command for this one Parameterservice
            ParameterCommandTelegram2 paramCommand = new ParameterCommandTelegram2(12)
            {
                ParameterIndex = parameterDescription.ParameterNumber,
                SubIndex = parameterDescription.ParameterIndex,
                CommandType = this.DetermineReadParameterValueType(parameterDescription, false),
                AddressKind = AddressType.NoBroadcastLargeAddress,
                AddressValue = (byte)_BusDevice.DeviceId
            };
            // Byte string parameters are marked as read request
            if (parameterDescription.DataType == (int)FcDataType.ByteString)
            {
                // Only ByteString sets this flag; Text gets the same ReadWriteText command from
                // DetermineReadParameterValueType but leaves IsReadRequest unset.
                paramCommand.IsReadRequest = true;
            }

            // Execute the Parameter Command 
            paramCommand.UpdateChecksum();
            // UpdateChecksum runs just above, after every property including IsReadRequest has
            // been assigned. This is the only device call in the class that passes the caller's
            // timeout.
            IParameterResponseBlock responseParam = _Protocol.ExecuteParameterCommand(paramCommand, timeout);
            if (responseParam.Response == ParameterResponse.Error)
            {
                // Error Message   
                _Logger.Error(
                    Messages.Datatype_Read + 
                    parameterDescription.DataType + 
                    Messages.IN_ParameterNumber + parameterDescription.ParameterNumber +
                    " Return Error Message: " + responseParam.FaultReport + " Responds of the device with " +
                    responseParam.Response);
                return new FcReturnResult
                {
                    Ok = false,
                    Response = responseParam.Response,
                    Error = responseParam.FaultReport
                };
            }

            // Check for the right Datatype 
            if (!this.IsDataTypeValidForSet(parameterDescription.DataType))
            {
                // Reached only when the device answered without error. Because the type is checked
                // after the round trip, an unsupported type still costs a device request, and it
                // is reported as WrongDataType together with the device's Response.
                _Logger.Error(
                    Messages.Datatype_Read + 
                    parameterDescription.DataType +
                    Messages.IN_ParameterNumber + parameterDescription.ParameterNumber);
                return new FcReturnResult
                {
                    Ok = false,
                    Response = responseParam.Response,
                    Error = ErrorCode.WrongDataType
                };
            }

            // Create Telegram
            try
            {
                byte[] rawValue;
                // IsDataTypeValidForSet accepts exactly the sixteen types CreateStringValue
                // handles, so its not-implemented throw cannot fire here. Exceptions come from
                // range-checked conversions instead: a UInt8 reply of 300, for example, makes
                // Convert.ToByte throw OverflowException, which is returned as OtherError.
                string value = this.CreateStringValue(parameterDescription, responseParam, out rawValue);
                return new FcReturnResult
                {
                    Ok = true,
                    Value = value,
                    RawValue = rawValue
                };
            }
            catch (Exception ex)
            {
                _Logger.Error(string.Format(Messages.Failure_ParameterNumber_X_Datatype_X, parameterDescription.ParameterNumber, parameterDescription.DataType), ex);
                return new FcReturnResult
                {
                    Ok = false,
                    Response = responseParam.Response,
                    Error = ErrorCode.OtherError
                };
            }
        }

        /// <summary>
        /// Writes a parameter to the device with the <see cref="FcTelegram"/> type parameter header. 
        /// The service create the appropriate bussiness logic.
        /// </summary>
        /// <param name="parameterDescription">The parameter description.</param>
        /// <param name="value">The value.</param>
        /// <param name="rawValue">The raw value.</param>
        /// <returns></returns>
        public IFcReturn WriteParameterValue(IFcParameter parameterDescription, string value, byte[] rawValue = null)
        {
            // Create the Parameter Command
            ParameterCommandTelegram2 paramCommand;
            //Check for DataType ByteString or Text for more Bytes in Telegram
            if (parameterDescription.DataType == (int)FcDataType.ByteString ||
                parameterDescription.DataType == (int)FcDataType.Text)
            {
                // Without raw bytes the string value is sent as its UTF-8 bytes, the encoding the
                // reply's string is read with.
                if (rawValue == null)
                {
                    rawValue = EndianBitConverter.GetBytes(value);
                }
                // The 8 bytes are added to the string payload, and the telegram is padded up to
                // the 12-byte minimum used for plain values.
                int rawValueLength = rawValue.Length + 8;
                // Example: a 2-byte value gives 10, which is raised to 12, while a 20-byte value
                // gives 28 and is used as is.
                if (rawValueLength < 12)
                {
                    //if less than minimum of 12Byte -> set size 12 Byte
                    rawValueLength = 12;
                }
                    
                // With isWrite set, DetermineReadParameterValueType yields ReadWriteText for both
                // text types. The payload travels in StringValueInBytes, and Value is not assigned
                // on this branch.
                paramCommand = new ParameterCommandTelegram2(rawValueLength)
                {
                    ParameterIndex = parameterDescription.ParameterNumber,
                    SubIndex = parameterDescription.ParameterIndex,
                    CommandType = DetermineReadParameterValueType(parameterDescription, true),
                    AddressKind = AddressType.NoBroadcastLargeAddress,
                    AddressValue = (byte)_BusDevice.DeviceId,
                    StringValueInBytes = rawValue,
                    IsWriteRequest = true
                };
            }
            else
            {   // Create the Parameter Command  
                // The initializer assigns CommandType before Value, so a type without a write
                // command, such as BitSequence or Timeofday, throws NotImplementedException from
                // DetermineReadParameterValueType first. Parse and overflow errors from
                // CreateUIntValue also propagate, because this method has no try/catch.
                paramCommand = new ParameterCommandTelegram2(12)
                {
                    ParameterIndex = parameterDescription.ParameterNumber,
                    SubIndex = parameterDescription.ParameterIndex,
                    CommandType = this.DetermineReadParameterValueType(parameterDescription, true),
                    AddressKind = AddressType.NoBroadcastLargeAddress,
                    AddressValue = (byte)_BusDevice.DeviceId,
                    Value = this.CreateUIntValue(parameterDescription, value)
                };
            }

            // Execute the Parameter Command  
            paramCommand.UpdateChecksum();
            // No timeout argument is given here, unlike the short read path.
            IParameterResponseBlock responseParam = _Protocol.ExecuteParameterCommand(paramCommand);
            // A device error is returned without logging. On success only Ok is set, so Value and
            // RawValue stay null.
            if (responseParam.Response == ParameterResponse.Error)
            {
                // Error Message
                return new FcReturnResult
                {
                    Ok = false,
                    Response = responseParam.Response,
                    Error = responseParam.FaultReport
                };
            }

            // Send Parameter Response 
           return new FcReturnResult
            {
                Ok = true
            };
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// For writes, the 8- and 16-bit integer types and NormValueN2 share the word commands,
        /// while the 32-bit types, NormValueN4 and TimeDifferenceWithoutDateIndication share the
        /// double-word commands. Any other type except the two text types throws. No call in this
        /// class passes normalRAM, so writes always pick the RamEEprom variants. Reads never throw:
        /// text types get ReadWriteText and every other type gets ReadParameterValue.
        /// </summary>
        private ParameterCommand DetermineReadParameterValueType(IFcParameter parameterDescription, bool isWrite, bool normalRAM = false)
        {
            if (isWrite == true)
            {
                switch ((FcDataType)parameterDescription.DataType)
                {
                    case FcDataType.Int8:
                    case FcDataType.UInt8:
                    case FcDataType.Int16:
                    case FcDataType.UInt16:
                    case FcDataType.NormValueN2:
                        // with 16Bit
                        if (normalRAM == false)
                        {
                            return ParameterCommand.WriteParameterRamEEpromWord;
                        }
                        return ParameterCommand.WriteParameterRamWord;

                    case FcDataType.Int32:
                    case FcDataType.UInt32:
                    case FcDataType.NormValueN4:
                    case FcDataType.TimeDifferenceWithoutDateIndication:
                        // With 32Bit
                        if (normalRAM == false)
                        {
                            return ParameterCommand.WriteParameterRamEEpromDWord;
                        }
                        return ParameterCommand.WriteParameterRamDWord;
                    case FcDataType.Text:
                    case FcDataType.ByteString:
                        return ParameterCommand.ReadWriteText;

                    default:
                        // Datatype not implement
                        throw new NotImplementedException(string.Format(Messages.Datatype_Not_Implemented, parameterDescription.DataType));
                }
            }
            else
            {
                if (parameterDescription.DataType == (int)FcDataType.ByteString ||
                    parameterDescription.DataType == (int)FcDataType.Text)
                {
                    return ParameterCommand.ReadWriteText;
                }
                return ParameterCommand.ReadParameterValue;
            }
        }

        /// <summary>
        /// The read path uses this as a gate in front of CreateStringValue. The byte is cast
        /// straight to FcDataType, so a number with no listed member falls to default and yields
        /// false.
        /// </summary>
        private bool IsDataTypeValidForSet(byte datatype)
        {
            FcDataType dt = (FcDataType)datatype;

            switch (dt)
            {
                case FcDataType.Int8:
                case FcDataType.Int16:
                case FcDataType.Int32:
                case FcDataType.UInt8:
                case FcDataType.UInt16:
                case FcDataType.UInt32:
                case FcDataType.Text:
                case FcDataType.ByteString:
                case FcDataType.Timeofday:
                case FcDataType.TimeDifference:
                case FcDataType.NormValueN2:
                case FcDataType.NormValueN4:
                case FcDataType.BitSequence:
                case FcDataType.Union:
                case FcDataType.FieldOfBytes:
                case FcDataType.TimeDifferenceWithoutDateIndication:
                    return true;
                default:
                    // Datatype not implement
                    return false;
            }

        }

        /// <summary>
        /// Parses the text in invariant culture and undoes the read scaling: ConversionIndex 1 to 6
        /// divides by 10^index, -7 to -1 multiplies by 10^-index, and any other index leaves the
        /// number unchanged. Example: "12.34" with index -2 becomes 1234. double.Parse throws
        /// FormatException on text that is not a number.
        /// </summary>
        private uint CreateUIntValue(IFcParameter parameterDescription, string value)
        {
            double tmp = double.Parse(value, CultureInfo.InvariantCulture);

            if (parameterDescription.ConversionIndex > 0)
            {
                if (parameterDescription.ConversionIndex <= 6)
                {
                    tmp = tmp / Math.Pow(10, parameterDescription.ConversionIndex);
                }
            }

            if (parameterDescription.ConversionIndex < 0)
            {
                if (parameterDescription.ConversionIndex >= -7)
                {
                    tmp = tmp * Math.Pow(10, Math.Abs(parameterDescription.ConversionIndex));
                }
            }

            switch ((FcDataType)parameterDescription.DataType)
            {
                case FcDataType.Int8:
                case FcDataType.Int16:
                case FcDataType.NormValueN2:
                    // Int8 is sent as a 16-bit value. Convert.ToInt16 rounds half to even, so 2.5
                    // becomes 2, and it throws OverflowException outside -32768 to 32767. The
                    // signed result is turned into bytes and read back as an unsigned number with
                    // the same byte order flag, so Value carries its bit pattern.
                    return EndianBitConverter.ReadUInt16(EndianBitConverter.GetBytes(Convert.ToInt16(tmp), EndianBitConverter.IsLittleEndian), 0, EndianBitConverter.IsLittleEndian);

                case FcDataType.Int32:
                case FcDataType.NormValueN4:
                    // Same handling at 32 bits, within the Int32 range.
                    return EndianBitConverter.ReadUInt32(EndianBitConverter.GetBytes(Convert.ToInt32(tmp), EndianBitConverter.IsLittleEndian), 0, EndianBitConverter.IsLittleEndian);

                case FcDataType.UInt8:
                case FcDataType.UInt16:
                case FcDataType.UInt32:
                case FcDataType.TimeDifferenceWithoutDateIndication:
                    // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException
                    // for negative numbers or values above uint.MaxValue.
                    return Convert.ToUInt32(tmp);
                default:
                    // Datatype not implement
                    throw new NotImplementedException(string.Format(Messages.Datatype_Not_Implemented, parameterDescription.DataType));
            }
        }

        /// <summary>
        /// Unpacks a response block's numeric Value, StringValue and StringValueInBytes for the
        /// main overload.
        /// </summary>
        private string CreateStringValue(IFcParameter parameterDescription,
                                         IParameterResponseBlock parameterResponse,
                                         out byte[] rawValue)
        {
            return this.CreateStringValue(parameterDescription,
                parameterResponse.Value,
                parameterResponse.StringValue,
                parameterResponse.StringValueInBytes,
                out rawValue);
        }

        /// <summary>
        /// Decodes the reply word by data type into a number plus RawValue bytes built with the
        /// _IsBigEndian flag. Text types return the supplied string and bytes directly, and the
        /// time, union and byte-field types return an empty string with the supplied bytes. Only
        /// the numeric branches reach the scaling below.
        /// </summary>
        private string CreateStringValue(IFcParameter parameterDescription, uint responseData, string stringValue, byte[] stringValueInBytes, out byte[] rawValue)
        {
            rawValue = null;
            double value = 0;

            switch ((FcDataType)parameterDescription.DataType)
            {
                case FcDataType.Int16:
                case FcDataType.NormValueN2:
                    // In the default unchecked context the cast keeps the low 16 bits of the reply
                    // word.
                    var newValue = EndianBitConverter.ToInt16((ushort)responseData);
                    rawValue = EndianBitConverter.GetBytes(newValue, _IsBigEndian);
                    value = newValue;
                    break;

                case FcDataType.Int32:
                case FcDataType.NormValueN4:
                    var tmp = EndianBitConverter.ToInt32(responseData);
                    rawValue = EndianBitConverter.GetBytes(tmp, _IsBigEndian);
                    value = tmp;
                    break;

                case FcDataType.UInt8:
                    // Convert.ToByte here and Convert.ToUInt16 below are range-checked, so a reply
                    // of 300 for UInt8 or 70000 for UInt16 throws OverflowException rather than
                    // being truncated.
                    var newUShortValue = Convert.ToByte(responseData);
                    rawValue = EndianBitConverter.GetBytes(newUShortValue, _IsBigEndian);
                    value = newUShortValue;
                    break;

                case FcDataType.UInt16:
                    var newUShorterValue = Convert.ToUInt16(responseData);
                    rawValue = EndianBitConverter.GetBytes(newUShorterValue, _IsBigEndian);
                    value = newUShorterValue;
                    break;

                case FcDataType.UInt32:
                    var newUIntValue = Convert.ToUInt32(responseData);
                    rawValue = EndianBitConverter.GetBytes(newUIntValue, _IsBigEndian);
                    value = newUIntValue;
                    break;

                case FcDataType.Int8:
                    // In the default unchecked context the sbyte cast keeps the low byte, so
                    // 0x000000FF reads as -1; Convert.ToSByte then passes that value through
                    // unchanged.
                    var newByteValue = Convert.ToSByte((sbyte)responseData);
                    rawValue = EndianBitConverter.GetBytes(newByteValue, _IsBigEndian);
                    value = newByteValue;
                    break;

                case FcDataType.Text:
                case FcDataType.ByteString:
                    rawValue = stringValueInBytes;
                    return stringValue;

                case FcDataType.BitSequence:
                    // A bit sequence is reported as its unsigned decimal value, for example
                    // 0x0000000A as "10", and is scaled like any other number.
                    value = Convert.ToUInt32(responseData);
                    rawValue = EndianBitConverter.GetBytes(Convert.ToUInt32(responseData), _IsBigEndian);
                    break;

                case FcDataType.Timeofday:
                case FcDataType.TimeDifference:
                case FcDataType.Union:
                case FcDataType.FieldOfBytes:
                case FcDataType.TimeDifferenceWithoutDateIndication:
                    rawValue = stringValueInBytes;
                    return string.Empty;

                default:
                    // Datatype not implement
                    throw new NotImplementedException(string.Format(Messages.Datatype_Not_Implemented, parameterDescription.DataType));
            }

            // Mirrors CreateUIntValue: index 1 to 6 multiplies by 10^index, -7 to -1 divides by
            // 10^-index, and any other index leaves the value as is. Example: a reply of 1234
            // gives 12.34 with index -2 and 123400 with index 2.
            if (parameterDescription.ConversionIndex > 0)
            {
                if (parameterDescription.ConversionIndex <= 6)
                {
                    value = value * Math.Pow(10, parameterDescription.ConversionIndex);
                }
            }

            if (parameterDescription.ConversionIndex < 0)
            {
                if (parameterDescription.ConversionIndex >= -7)
                {
                    value = value / Math.Pow(10, Math.Abs(parameterDescription.ConversionIndex));
                }
            }

            // Invariant culture keeps the decimal point a dot, which matches the invariant parse
            // in CreateUIntValue when the value is written back.
            return value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
