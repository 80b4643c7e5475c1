using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Parameter;

namespace App
    {
    /// <summary>
    /// Implementation of the IParameterTransferObject
    /// To get the parameter definitions from the unit, call the method GetParameterDefinitions
    /// </summary>
    public class ParameterTransferObject : ProtocolCommandBase, IParameterTransferObject
        {
        #region private field definition

        /// <summary>
        /// Parameter definition object
        /// </summary>
        private IParameterDefinitionObject parametDefinitionObject;

        #endregion private field definition

        #region	constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">The underling device protocol</param>
        /// <param name="paramDefObj">The underling parameter definition object</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">Indicates if a numeric value should be byte swapped. True - store with the least significant byte first</param>
        public ParameterTransferObject ( ISyncDeviceProtocol protocol,
                                        IParameterDefinitionObject paramDefObj,
                                        ILogger logger,
                                        Boolean useIntelByteOrder = false )
            : base ( protocol, logger, useIntelByteOrder )
            {
            // Definitions are resolved through this object rather than read directly.
            parametDefinitionObject = paramDefObj;
            }

        #endregion constructor

        #region public functions

        /// <summary>
        /// This method returns the parameter definition with the given parameter identifier <paramref name="id"/>.
        /// If the transfer entry is successfully retrieved from the unit, the method returns true and the IParameterDefiniton
        /// object holds the parameter definition. Otherwise the method returns false.
        /// </summary>
        /// <param name="id">The ID of the requested parameter.</param>
        /// <param name="definition">The parameter definition.</param>
        /// <returns>'true' if successful, 'false' if an error occurred</returns>
        public Boolean GetParameterDefinition ( Int16 id, out IParameterDefinition definition )
            {
            definition = null;
            Byte[] dataFormat = new Byte[3];
            // The negative ID is reinterpreted as an unsigned 16-bit number, so -1 is sent as
            // 0xFFFF.
            EndianBitConverter.WriteUInt16 ( dataFormat, 0, (UInt16) id, isLittleEndian );
            // Format 1 selects the parameter definition transfer entry.
            dataFormat[ 2 ] = 1; // Used for Parameter definition

            IDeviceProtocolMessage response;
            protocol.SendRead ( new DeviceProtocolMessage ( 12, dataFormat, MessageType.ANSWER ), out response );
            UInt16 number = EndianBitConverter.ReadUInt16 ( response.Data, 0, isLittleEndian );

            // 0 and 0xFFFF both mark a missing entry, and a reply shorter than four bytes has no
            // index.
            if ( number == 0 || number == 0xFFFF || response.Data.Length < 4 )
                {
                return false;
                }

            UInt16 index = EndianBitConverter.ReadUInt16 ( response.Data, 2, isLittleEndian );

            // The second word of the reply is passed as an ID; the lookup result is returned.
            Boolean b = parametDefinitionObject.GetParameterDefinitionById ( index, out definition );
            return b;
            }

        /// <summary>
        /// This method returns a list of parameter definition IParameterDefinition objects. Each IParameterDefinition
        /// object includes a parameter definition. If there are no parameter definitions available the list is empty.
        /// </summary>
        /// <returns>
        /// The list of parameter definitions IParameterDefinition.
        /// </returns>
        public List<IParameterDefinition> GetParameterDefinitions ()
            {
            List<IParameterDefinition> paramDefinitions = new List<IParameterDefinition> ();
            List<byte[]> list = new List<byte[]> ();
            // Entries are numbered from 1; the loop reads until the unit reports 0, 0xFFFF or a
            // short reply.
            UInt16 number = 1;
            bool flag = true;

            Byte[] dataFormat = new Byte[3];
            dataFormat[ 2 ] = 1;// Used for Parameter definition
            IDeviceProtocolMessage response;

            while ( flag )
                {
                // The number wraps after 0xFFFF, so the loop relies on the unit ending the list.
                EndianBitConverter.WriteUInt16 ( dataFormat, 0, number, isLittleEndian );
                protocol.SendRead ( new DeviceProtocolMessage ( 12, dataFormat, MessageType.ANSWER ), out response );

                UInt16 temp = EndianBitConverter.ReadUInt16 ( response.Data, 0, isLittleEndian );
                if ( temp == 0 || temp == 0xFFFF || response.Data.Length < 4 )
                    {
                    flag = false;
                    continue;
                    }
                // Raw replies are collected first and resolved after the walk, so transfer reads
                // and definition reads do not interleave.
                list.Add ( response.Data );
                number++;
                }

            foreach ( byte[] dataRead in list )
                {
                // As in GetParameterDefinition, the second word of the reply is the index.
                UInt16 index = EndianBitConverter.ReadUInt16 ( dataRead, 2, isLittleEndian );
                IParameterDefinition def;
                if ( !parametDefinitionObject.GetParameterDefinitionByIndex ( index, out def ) )
                    {
                    // The first failed lookup ends the list, so later entries are dropped.
                    break;
                    }
                paramDefinitions.Add ( def );
                };
            return paramDefinitions;
            }

        #endregion public functions
        }
    }
