/*
 * Sends firmware commands and reads the actual speed through message 42, and both methods check
 * the reply length first. Each treats a leading 16-bit status of 1 in the reply as success.
 */
using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Object class for Sc. Control Place Object
    /// </summary>
    public class ScControlPlaceObject : ProtocolCommandBase, IScControlPlaceObject
    {
        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public ScControlPlaceObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        #region IScControlPlaceObject Members

        /// <summary>
        /// The request is the command number followed by a copy of data, so a 3-byte data array
        /// yields a 4-byte request; a reply shorter than two bytes returns false.
        /// </summary>
        public bool WriteFwCommand(byte number, byte[] data)
        {
            byte[] request = new byte[1 + data.Length];
            request[0] = number;
            Buffer.BlockCopy(data, 0, request, 1, data.Length);

            IDeviceProtocolMessage mResp;
            this.protocol.SendWriteWithResponse(new DeviceProtocolMessage(42, request, MessageType.ANSWER), out mResp, 0);
            if (mResp.Data.Length < 2)
                return false;
            return EndianBitConverter.ReadUInt16(mResp.Data, 0, this.isLittleEndian) == 1 ? true : false;
        }

        /// <summary>
        /// Sends sub-command 12, and the reply must hold at least four bytes: a 16-bit status, then
        /// a 16-bit speed in hundredths, so a raw 1234 becomes 12.34.
        /// </summary>
        public bool ReadctualSpeed(out double speed)
        {
            speed = 0;
            byte[] request = new byte[1];
            request[0] = 12;

            IDeviceProtocolMessage mResp;
            this.protocol.SendRead(new DeviceProtocolMessage(42, request, MessageType.ANSWER), out mResp, 0);
            if (mResp.Data.Length < 4)
                return false;

           ushort mseStatus = EndianBitConverter.ReadUInt16(mResp.Data, 0, this.isLittleEndian);
           speed = EndianBitConverter.ReadUInt16(mResp.Data, 2, this.isLittleEndian) / 100.00;
           // speed is already set when the status is not 1, so callers get the value alongside a
           // false result.
           return mseStatus == 1 ? true : false;
        }

        #endregion

    }
}
