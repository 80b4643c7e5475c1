/*
 * Holds a command value with its typed parameters and packs those parameters into the data bytes
 * of a command frame. Each parameter sits at its Offset: the whole part is the byte index and, for
 * bit parameters (IEC type 1), the first decimal digit picks the bit. The data buffer is sized
 * from the last parameter in the list, so every earlier parameter must fit inside that size.
 * Parameters are edited by name, and the string overload first checks that the text parses for the
 * parameter's IEC type. The logger is not serialized.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.Mboot.Protocol;
using GARDEZO.Communication.Mboot.Transport.Utils;

namespace GARDEZO.Communication.Mboot.Transport
{
    /// <summary>
    /// Script command frame holds a command and its typed parameters, and converts them to a command frame.
    /// </summary>
    [Serializable]
    public class ScriptCommandFrame : GARDEZO.Core.Transport.Mboot.Protocol.IScriptCommandFrame
    {
        #region Fields

        private readonly List<ICommandParameter> _parameters = new List<ICommandParameter>();
        
        private readonly MbootTypeConverter _converter = new MbootTypeConverter();

        [NonSerialized]
        private ILogger logger;
        #endregion
        #region Constructors


        public ScriptCommandFrame(string name, ushort value, ILogger logger)
        {
            Name = name;
            Value = value;
            this.logger = logger;
        }
        #endregion
        #region IBaseFrame Members

        public ICommandFrame GetFrameAsCommandFrame()
        {
            // With no parameters the command frame gets null data.
            if (Parameters.Count == 0)
            {
                return new App.CommandFrame(Value, null, false, logger);
            }
            ushort index = 0;
            // A last parameter with Length zero has a variable size, so its byte count comes from
            // its current value. For example, Offset 4 with a 6-byte value gives a 10-byte buffer.
            if (Parameters[Parameters.Count - 1].Length == 0)
            {
                index = Convert.ToUInt16(Convert.ToUInt16(Parameters[Parameters.Count - 1].Offset)
                     + Parameters[Parameters.Count - 1].GetValueAsByteArray().Length);
            }
            else
            {
                index = Convert.ToUInt16(Convert.ToUInt16(Parameters[Parameters.Count - 1].Offset)
                    + Parameters[Parameters.Count - 1].Length);
            }
            #region convert IEC data to bytes
            byte[] data = new byte[index];
            // The same variable now becomes the write position for each parameter.
            index = 0x00;
            foreach (ICommandParameter param in _parameters)
            {
                // Floor drops the bit part, so Offset 2.5 writes into byte 2.
                index = Convert.ToUInt16(Math.Floor(param.Offset));
                if (param.IECType == 1)
                {
                    // The first decimal digit of Offset is the bit number: 2.5 gives bit 5 and
                    // mask 0x20. Other bits in the byte are kept, so several bit parameters can
                    // share one byte.
                    byte bitMask = (byte)((param.Offset * 10) % 10);
                    bitMask = (byte)(1 << bitMask);
                    // Any value other than zero sets the bit, and zero clears it.
                    if (Convert.ToInt32(param.GetValueAsString()) == 0)
                    {
                        data[index] &= (byte)(~bitMask);
                    }
                    else
                    {
                        data[index] |= bitMask;
                    }
                    index++;
                }
                else if ((param.IECType == 16)
                    || (param.IECType == 0))
                {
                    // Text and raw byte values are copied in their stored order.
                    byte[] switchedArray = param.GetValueAsByteArray();
                    for (int i = 0; i < switchedArray.Length; i++)
                    {
                        data[index++] = switchedArray[i];
                    }
                    // A zero terminator is added only while room is left. The last variable-sized
                    // parameter fills the buffer exactly, so it ends without one.
                    if (index < data.Length)
                    {
                        data[index++] = 0x00;
                    }
                }
                else
                {
                    // Other IEC types are written in reverse byte order. This is the inverse of
                    // the default branch of FrameParser.TryParseScriptCommand, which reads them
                    // back reversed.
                    byte[] paramArray = param.GetValueAsByteArray();
                    for (int i = paramArray.Length - 1; i >= 0; i--)
                    {
                        data[index++] = paramArray[i];
                    }
                }
                //Last parameter was added to byte array
                if (param == Parameters[Parameters.Count - 1])
                {
                    byte[] shortArray = new byte[index];
                    Array.Copy(data, shortArray, index);
                    data = shortArray;
                }
            }
            #endregion
            return new App.CommandFrame(Value, data, false, logger);
        }

        public byte[] GetFrameAsByteArray()
        {
            // Bytes always come from a freshly built command frame, so they reflect the parameter
            // values at the time of the call.
            return GetFrameAsCommandFrame().GetFrameAsByteArray();
        }

        public void AddParameter(ICommandParameter parameter)
        {
            _parameters.Add(parameter);
        }



        #endregion

        #region ICommandFrame Members
       
        /// <summary>
        /// Names are matched exactly and case-sensitively, the first match wins, and a missing name
        /// throws.
        /// </summary>
        public string GetParameterAsString(string name)
        {
            foreach (ICommandParameter parameter in Parameters)
            {
                if (parameter.Name.Equals(name))
                {
                    return Convert.ToString(parameter.Value);
                }
            }
            throw new Exception("Parameter not found");
        }

        public byte[] GetParameterAsByteArray(string name)
        {
            foreach (ICommandParameter parameter in Parameters)
            {
                if (parameter.Name.Equals(name))
                {
                    // Only a parameter whose Value currently holds a byte array can be returned
                    // here; any other value throws.
                    if (parameter.Value is byte[])
                    {
                        return (byte[])parameter.Value;
                    }
                    else
                    {
                        throw new Exception("Return type is wrong");
                    }
                }
            }
            throw new Exception("Parameter not found");
        }

        public void EditParameter(string name,byte[] value)
        {
            foreach (ICommandParameter parameter in Parameters)
            {
                if (parameter.Name.Equals(name))
                {
                    // The array is stored as given, without checking it against the parameter's
                    // IEC type or Length.
                    parameter.Value = value;
                    return;
                }
            }
            throw new Exception("Parameter not found");
        }
        public void EditParameter(string name, string value)
        {
            foreach (ICommandParameter parameter in Parameters)
            {
                if (parameter.Name.Equals(name))
                {
                    string result = string.Empty;
                    object convertValueResult = null;
                    // The parsed result is thrown away because the parse only validates, and the
                    // original string is what gets stored as Value.
                    if (!_converter.TryParseValue(parameter.IECType, value, ref convertValueResult, out result))
                    {
                        throw new Exception("Error parsing parameter: " + result);
                    }
                    parameter.Value = value;
                    return;
                }
            }
            throw new Exception("Parameter not found");
        }

        public IList<ICommandParameter> Parameters
        {
            // Returns the live list, so adding through it changes this frame the same way
            // AddParameter does.
            get { return _parameters; }
        }

        public ushort Value { get; }

        public string Name { get; }
        internal ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }
        #endregion
    }
}
