/*
 * Reads and writes system parameters by 16-bit index over message 52. Reads decode the reply with
 * the variable factory using the caller's data type, then apply per-index adjustments. Writes
 * append the value's binary form to the index and check the first reply byte.
 */
using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Object class for System Parameter Object
    /// </summary>
    public class SystemParameterObject : ProtocolCommandBase, ISystemParameterObject
    {
        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public SystemParameterObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        #region ISystemParameterObject Members

        /// <summary>
        /// Returns true whatever the reply holds, and the factory decodes from offset 0 using the
        /// caller's dataType.
        /// </summary>
        public bool GetParameter(short index, UInt16 dataType, out IVariableValue value)
        {

            byte[] request = new byte[2];
            EndianBitConverter.WriteInt16(request, 0, index, this.isLittleEndian);

            IDeviceProtocolMessage mResp;
            this.protocol.SendRead(new DeviceProtocolMessage(52, request, MessageType.ANSWER), out mResp, 0);
            value = VariableValueFactory.CreateVariableValue(dataType, this.isLittleEndian, index, mResp.Data, 0, 0, null);

            switch (index)
            {
                // For index 3 the factory result is discarded and replaced by a delimited value of
                // type 17, built from the whole reply and a decoded string.
                case 3:
                    value = new DelimitedVariableValue(17, this.isLittleEndian, mResp.Data, EncodedStrings.DecodeString(6805), null);
                    break;
                // Index 23 is rescaled after decoding, so a decoded 1.5 becomes 150.
                case 23:
                    value.ValueAsDouble = value.ValueAsDouble * 100;
                    break;
                default:
                    break;
            };
            return true;
        }

        public bool SetParameter(short index, IVariableValue value)
        {
            byte[] data = value.ValueAsBinary;
            // The request holds two bytes of index in device byte order, then the value bytes
            // unchanged from offset 2, so a 4-byte value gives a 6-byte request.
            byte[] request = new byte[2 + data.Length];
            EndianBitConverter.WriteInt16(request, 0, index, this.isLittleEndian);
            EndianBitConverter.WriteBytes(request, 2, data, 0, 0);

            IDeviceProtocolMessage mResp;
            this.protocol.SendWriteWithResponse(new DeviceProtocolMessage(52, request, MessageType.ANSWER), out mResp, 0);

            // Any nonzero first reply byte logs an error and returns false.
            if (mResp.Data[0] != 0)
            {
                this.LogError(EncodedStrings.DecodeString(43395), null);
                return false;
            }
            return true;
        }

        #endregion 
    }
}
