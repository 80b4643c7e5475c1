using System;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Transport.HMI;

namespace App
    {
    /// <summary>
    /// Implementation of the INavigationDefinitionObject, which provides access to the navigation definition.
    /// </summary>
    public class NavigationDefinitionObject : ProtocolCommandBase, INavigationDefinitionObject
        {
        #region	constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">The underling device protocol</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">Indicates if a numeric value should be byte swapped. True - store with the least significant byte first</param>
        public NavigationDefinitionObject ( ISyncDeviceProtocol protocol, ILogger logger, Boolean useIntelByteOrder = false )
            : base ( protocol, logger, useIntelByteOrder )
            {
            }

        #endregion constructor

        #region public functions

        /// <summary>
        /// Get the navigation definition with the given <paramref name="reference"/>.
        /// If it is possible to retrieve the navigation definition group true gets return, otherwise false.
        /// </summary>
        /// <param name="reference">The reference of the requested navigation group</param>
        /// <param name="definition">The navigation group</param>
        /// <param name="slot">Value specifying a slot,addressed by this call.default-value = 0</param>
        /// <returns>'true' if successful, 'false' if an error occurred</returns>
        public Boolean GetNavigationDefinition ( UInt16 reference, out INavigationGroupDefinition definition, Byte slot = 0 )
            {
            // Definition stays null whenever false is returned.
            definition = null;
            Byte[] dataToWrite = new Byte[ 4 ];
            // Request: lookup kind 0x02, 16-bit reference, then slot.
            dataToWrite[ 0 ] = 0x02;
            EndianBitConverter.WriteUInt16 ( dataToWrite, 1, reference, isLittleEndian );
            dataToWrite[ 3 ] = slot;
            IDeviceProtocolMessage response;
            // Object 37 is the navigation definition request; the response is used without a null
            // check.
            protocol.SendRead ( new DeviceProtocolMessage ( 37, dataToWrite, MessageType.ANSWER ), out response );
            UInt16 id = EndianBitConverter.ReadUInt16 ( response.Data, 0, isLittleEndian );

            // An ID of zero in the reply means the reference or slot is not available.
            if ( id == 0 )
                {
                return false;
                }
            else
                {
                // The group definition follows the two-byte ID.
                definition = new NavigationGroupDefinition ( response.Data, 2, isLittleEndian );
                return true;
                }
            }

        #endregion public functions
        }
    }
