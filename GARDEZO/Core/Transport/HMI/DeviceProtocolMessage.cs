/*
 * Holds one device protocol message: an object byte, a payload and a message type, all fixed at
 * construction and exposed read-only.
 */
using System;

namespace GARDEZO.Core.Transport.HMI
{
    public class DeviceProtocolMessage : IHmiProtocolMessage, IDeviceProtocolMessage
    {
        private readonly byte[] data;
        private readonly byte messageObject;
        private readonly MessageType messageType;

        /// <summary>
        /// Type defaults to ANSWER; data is kept by reference, so Data returns the caller's array
        /// and any later changes to it stay visible.
        /// </summary>
        public DeviceProtocolMessage(byte messageObject, byte[] data, MessageType type = MessageType.ANSWER)
        {
            this.messageObject = messageObject;
            this.data = data;
            this.messageType = type;
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
        }

        public byte Object
        {
            get
            {
                return messageObject;
            }
        }

        public MessageType Type
        {
            get
            {
                return messageType;
            }
        }
    }
}
