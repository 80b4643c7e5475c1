using System;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Parameter;


namespace App
    {
    /// <summary>
    /// This class implements the IParameterDefinitionObject.
    /// To get single definitions, call the method GetParameterDefinitionByIndex,
    /// GetParameterDefinitionByDefinitionIndex or GetParameterDefinitionById.
    /// </summary>
    public class ParameterDefinitionObject : VariableDefinitionObject, IParameterDefinitionObject
        {
        #region  constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">Underlying protocol</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">User Intel byte order</param>
        public ParameterDefinitionObject ( ISyncDeviceProtocol protocol, ILogger logger, Boolean useIntelByteOrder = false )
            : base ( protocol, logger, useIntelByteOrder )
            {
            }

        #endregion constructor

        #region public functions

        /// <summary>
        /// This method returns the parameter definition with the given <paramref name="id"/>.
        /// If the definition is successfully retrieved from the device the method returns true, the definition will be stored
        /// in the IParameterDefiniton object. Otherwise the method returns false.
        /// </summary>
        /// <param name="id">The ID of the requested parameter.</param>
        /// <param name="definition">The parameter definition</param>
        /// <returns>'true' if successful, 'false' if the slot is not available</returns>
        public Boolean GetParameterDefinitionById ( UInt16 id, out IParameterDefinition definition )
            {
            // Lookup by ID sends no slot byte.
            return GetParameterDefinition ( id, LookupKind.ById, out definition );
            }

        /// <summary>
        /// This method returns the parameter definition with the given index. The method uses the given index and the slot to use the unit's
        /// init list as data pool.
        /// If the definition is successfully retrieved from the device the method returns true, the definition will be stored
        /// in the IParameterDefiniton object. Otherwise the method returns false.       
        /// </summary>
        /// <param name="index">Index of the requested parameter</param>
        /// <param name="definition">The parameter definition.</param>
        /// <param name="slot">Value specifying a slot,addressed by this call.default-value = 0</param>
        /// <returns>'true' if successful, 'false' if the slot is not available</returns>
        public Boolean GetParameterDefinitionByIndex (
            UInt16 index,
            out IParameterDefinition definition,
            Byte slot = 0 )
            {
            // Index lookups send a four-byte request ending in the slot.
            return GetParameterDefinition ( index, LookupKind.ByIndex, out definition, slot );
            }

        /// <summary>
        /// This method returns the parameter definition with the given index. The method uses the given index and the slot to return the definition
        /// direct from the device.
        /// If the definition is successfully retrieved from the device the method returns true, the definition will be stored
        /// in the IParameterDefiniton object. Otherwise the method returns false.       
        /// </summary>
        /// <param name="index">Index of the requested parameter.</param>
        /// <param name="definition">The parameter definition.</param>
        /// <param name="slot">Value specifying a slot,addressed by this call.default-value = 0</param>
        /// <returns>'true' if successful, 'false' if the slot is not available</returns>
        public Boolean GetParameterDefinitionByDefinitionIndex (
        UInt16 index,
        out IParameterDefinition definition,
        Byte slot = 0 )
            {
            return GetParameterDefinition ( index, LookupKind.ByDefinitionIndex, out definition, slot );
            }

        #endregion public functions

        #region private functions
        /// <summary>
        /// Helper function to <see cref="ParameterDefinitionObject.GetParameterDefinitionById"/>,
        /// <see cref="ParameterDefinitionObject.GetParameterDefinitionByIndex"/> and
        /// <see cref="ParameterDefinitionObject.GetParameterDefinitionByDefinitionIndex"/>.
        /// </summary>
        /// <param name="id">The ID or index of the requested parameter.</param>
        /// <param name="t">Specifies how the parameter definition is looked up.</param>
        /// <param name="definition">The parameter definition.</param>
        /// <param name="slot">Slot to use.</param>
        /// <returns>'true' if successful, 'false' if the slot is not available</returns>
        private Boolean GetParameterDefinition ( UInt16 id, LookupKind t, out IParameterDefinition definition,
                Byte slot = 0 )
            {
            // Stays null whenever false is returned.
            definition = null;
            Byte[] dataFormat;
            if ( t == LookupKind.ById )
                {
                dataFormat = new Byte[3];
                // The lookup kind's numeric value is sent as the first request byte, so enum
                // values must match the device codes.
                EndianBitConverter.WriteByte ( dataFormat, 0, (Byte) t, isLittleEndian );
                EndianBitConverter.WriteUInt16 ( dataFormat, 1, id, isLittleEndian );
                }
            else
                {
                // Index-based kinds add a slot byte after the 16-bit value.
                dataFormat = new Byte[4];
                EndianBitConverter.WriteByte ( dataFormat, 0, (Byte) t, isLittleEndian );
                EndianBitConverter.WriteUInt16 ( dataFormat, 1, id, isLittleEndian );
                EndianBitConverter.WriteByte ( dataFormat, 3, slot, isLittleEndian );
                }
            IDeviceProtocolMessage

            response;
            // Object 16 serves parameter definitions for all three lookup kinds.
            protocol.SendRead ( new DeviceProtocolMessage ( 16, dataFormat, MessageType.ANSWER ), out response );

            // A leading zero word means not available; any other value counts as success and the
            // definition follows it.
            UInt16 errorCode = EndianBitConverter.ReadUInt16 ( response.Data, 0, isLittleEndian );
            if ( errorCode == 0 )
                return false;

            definition = new ParameterDefinition ( response.Data, 2, isLittleEndian );

            return true;
            }

        #endregion private functions
        }
    }
