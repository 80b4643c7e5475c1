using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Object class for Serial Channel Object
    /// </summary>
    public class SerialChannelObject : ProtocolCommandBase, ISerialChannelObject
    {

        private enum SerialChannelCommand : int
        {
            SetBaudRate2 = 13
        }

        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public SerialChannelObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        #region ISerialChannelObject Members

        /// <summary>
        /// Sends command 13 on object 1 followed by the baud-rate enum value as a single byte. The
        /// enum value must fit in a byte or it is truncated by the cast.
        /// </summary>
        public void SetBaudRate(BaudRate baudRate)
        {
            byte[] request = new byte[2];
            request[0] = (byte)SerialChannelCommand.SetBaudRate2;
            request[1] = (byte)baudRate;

            // Fire-and-forget write, so no acknowledgement is checked and the method cannot report
            // failure.
            this.protocol.SendWrite(new DeviceProtocolMessage(1, request, MessageType.ANSWER));
        }

        #endregion
    }
}
