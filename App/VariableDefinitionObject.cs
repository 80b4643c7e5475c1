/*
 * Fetches variable definitions from the device over message 35, by ID, by index or by definition
 * index, and parses a found definition into VariableDefinitionBase. The protected LookupKind enum
 * supplies the request's first byte and is shared with ReferenceDefinitionObject, which derives
 * from this class. Index lookups may first pass through the sign-magnitude conversion inherited
 * from IndexMappedObjectBase.
 */
using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Object class for Variable Definition Objects
    /// </summary>
    public class VariableDefinitionObject : IndexMappedObjectBase, IVariableDefinitionObject
    {        
        #region Enums

        /// <summary>
        /// Input codes for the get way
        /// </summary>
        protected enum LookupKind : int
        {
            /// <summary>
            /// By index
            /// </summary>
            ByIndex = 0,
            /// <summary>
            /// By ID
            /// </summary>
            ById = 1,
            /// <summary>
            /// By definition index
            /// </summary>
            ByDefinitionIndex = 2
        }

        #endregion

        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public VariableDefinitionObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }
             

        #region IVariableDefinitionObject Members

        public bool GetVariableDefinitionById(short id, out IVariableDefinition definition)
        {
            // ID requests carry no slot byte, so the 0 passed here never reaches the request.
            return this.GetVariableDefinition(id, LookupKind.ById, out definition, 0);
        }


        public bool GetVariableDefinitionByIndex(short index, out IVariableDefinition definition, byte slot = 0)
        {
            // Only slot 0 converts the index with ConvertIndex; for any other slot the index is
            // sent as given.
            if (slot == 0)
            {
                return this.GetVariableDefinition(this.ConvertIndex(index), LookupKind.ByIndex, out definition, slot);
            }
            return this.GetVariableDefinition(index, LookupKind.ByIndex, out definition, slot);
        }

        /// <summary>
        /// Definition indexes are never converted, whatever the slot.
        /// </summary>
        public bool GetVariableDefinitionByDefinitionIndex(short index, out IVariableDefinition definition, byte slot = 0)
        {
            return this.GetVariableDefinition(index, LookupKind.ByDefinitionIndex, out definition, slot);
        }

        private bool GetVariableDefinition(short queryValue, LookupKind getBy, out IVariableDefinition definition, byte slot = 0)
        {
            definition = null;
            byte[] request;
            // Index and definition-index requests are four bytes: the kind code, the 16-bit query
            // value in device byte order, then the slot; for example, ByIndex with value 5 and
            // slot 2 in little-endian gives {0, 5, 0, 2}. ID requests drop the slot and are three
            // bytes.
            if ((getBy == LookupKind.ByIndex) || (getBy == LookupKind.ByDefinitionIndex))
            {
                request = new byte[4];
                request[0] = (byte)getBy;
                EndianBitConverter.WriteInt16(request, 1, queryValue, this.isLittleEndian);
                EndianBitConverter.WriteByte(request, 3, slot, this.isLittleEndian);
            }
            else
            {
                request = new byte[3];
                request[0] = (byte)getBy;
                EndianBitConverter.WriteInt16(request, 1, queryValue, this.isLittleEndian);
            }

            IDeviceProtocolMessage mResp;
            // Passes 20000 as the last SendRead argument, where the other objects here pass 0.
            this.protocol.SendRead(new DeviceProtocolMessage(35, request, MessageType.ANSWER), out mResp, 20000);
            
            // A zero first 16-bit word means not found, so an error is logged and definition stays
            // null; otherwise parsing starts at byte 2.
            if (EndianBitConverter.ReadUInt16(mResp.Data, 0, this.isLittleEndian) == 0)
            {
                this.LogError(EncodedStrings.DecodeString(43469), null);
                return false;
            }
            
            definition = new VariableDefinitionBase(mResp.Data, 2, this.isLittleEndian);
            return true;
        }
     
        #endregion
    }
}
