/*
 * Looks up a reference definition on the device by ID, index or definition index. Each public
 * lookup forwards to one private method that sends message 36 and parses the reply. The
 * lookup-kind codes come from the protected enum inherited from VariableDefinitionObject, so their
 * values must stay in step with that enum. Unlike the variable-definition lookups, no slot byte is
 * sent and indexes go out unconverted.
 */
using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Reference;

namespace App
{
    /// <summary>
    /// Object class for Reference Definition Objects
    /// </summary>
    public class ReferenceDefinitionObject : VariableDefinitionObject, IReferenceDefinitionObject
    {
        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public ReferenceDefinitionObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        #region IReferenceDefinitionObject Members

        public bool GetReferenceDefinitionById(ushort id, out IReferenceDefinition definition)
        {
            return this.GetReferenceDefinition(id, LookupKind.ById, out definition);
        }

        public bool GetReferenceDefinitionByIndex(ushort index, out IReferenceDefinition definition)
        {
            return this.GetReferenceDefinition(index, LookupKind.ByIndex, out definition);
        }

        public bool GetReferenceDefinitionByDefinitionIndex(ushort index, out IReferenceDefinition definition)
        {
            return this.GetReferenceDefinition(index, LookupKind.ByDefinitionIndex, out definition);
        }

        /// <summary>
        /// The request is three bytes: the lookup-kind code, then the 16-bit query value in the
        /// device byte order; for example, ById with 0x0102 in big-endian gives {1, 0x01, 0x02}.
        /// </summary>
        private bool GetReferenceDefinition(ushort queryValue, LookupKind getBy, out IReferenceDefinition definition)
        {
            definition = null;
            byte[] request = new byte[3];
            request[0] = (byte)getBy;
            EndianBitConverter.WriteUInt16(request, 1, queryValue, this.isLittleEndian);

            IDeviceProtocolMessage mResp;
            this.protocol.SendRead(new DeviceProtocolMessage(36, request, MessageType.ANSWER), out mResp, 0);

            // A zero in the first 16-bit word of the reply means no definition was found, so
            // definition stays null and false is returned without logging; otherwise the
            // definition is parsed from byte 2 onward.
            if (EndianBitConverter.ReadUInt16(mResp.Data, 0, this.isLittleEndian) == 0)
            {
                return false;
            }

            definition = new ReferenceDefinition(mResp.Data, 2, this.isLittleEndian);
            return true;
        }

        #endregion
    }
}
