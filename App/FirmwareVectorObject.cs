using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Parameter;

namespace App
    {
    /// <summary>
    /// This class provides the firmware vector definitions.
    /// To get the firmware vector, call the method GetFirmwareVectorDef.
    /// </summary>
    public class FirmwareVectorObject : DeviceControl
        {
        #region  constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">Underlying protocol</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">Use Intel byte order.</param>
        public FirmwareVectorObject ( ISyncDeviceProtocol protocol, ILogger logger, Boolean useIntelByteOrder = false )
            : base ( protocol, logger, useIntelByteOrder )
            {
            }

        #endregion constructor

        #region public functions

        /// <summary>
        /// Call this method to get the firmware vector.
        /// If the unit supports this notification, the method returns true and stores the data in the passed list vectorDefsList.
        /// If the unit  does not support this notification, the method returns false.
        /// </summary>
        /// <param name="vectorDefsList">The list of parameter definitions related to firmware vector</param>
        /// <returns>status of the operation</returns>
        public override Boolean GetFirmwareVectorDef ( out List<IVectorDefinition> vectorDefsList )
            {
            // The list is created before any request so callers get an empty list, not null, when
            // false is returned.
            vectorDefsList = new List<IVectorDefinition> ();

            Byte[] vectorNrDataFormat = new Byte[ 3 ];

            vectorNrDataFormat[ 0 ] = 0;  //doOpCode
            vectorNrDataFormat[ 1 ] = 12; //doObject
            // Transfer format 255 asks for the number of vectors rather than a single vector
            // definition.
            vectorNrDataFormat[ 2 ] = 255; //doDataTransferFormatNr

            IDeviceProtocolMessage message;
            // Object 0x0A with doObject 12 addresses the vector definitions; the first read only
            // fetches the count.
            protocol.SendRead ( new DeviceProtocolMessage ( 0x0A, vectorNrDataFormat, MessageType.ANSWER ), out message );

            //number of vectors
            UInt16 vectorCount = EndianBitConverter.ReadUInt16 ( message.Data, 0, isLittleEndian );

            // A count of zero is taken as the unit not supporting firmware vectors.
            if ( vectorCount == 0 )
                {
                /* negative acknowledge from device*/
                return false;
                }

            /* create vector Defs List */
            for ( Byte i = 0; i < vectorCount; i++ )
                {
                // The same three-byte buffer is reused, with the third byte now the index of the
                // vector to fetch.
                vectorNrDataFormat[ 0 ] = 0;//doOpCode
                vectorNrDataFormat[ 1 ] = 12; //doObject
                vectorNrDataFormat[ 2 ] = i; // doDataTransferFormatNr
                // Each vector costs one round trip; a Byte loop counter limits indices to 0..255
                // even though the count is 16 bits.
                protocol.SendRead ( new DeviceProtocolMessage ( 0x0A, vectorNrDataFormat, MessageType.ANSWER ), out message );

                /* the vector definition is valid*/
                if ( message.Data[ 0 ] == 0x00 )
                    {
                    /*  Check, if vector definition is firmware vector */
                    if ( message.Data[ 1 ] == 0 )
                        {
                        // Only entries whose status byte is zero and whose kind byte is zero are
                        // kept; their definition starts at offset 4 of the reply.
                        IVectorDefinition vector = new VectorDefinition ( message.Data, 4, isLittleEndian );
                        vectorDefsList.Add ( vector );
                        }
                    }
                }
            // True means the count query succeeded, even if no entry was a firmware vector and the
            // list stays empty.
            return true;
            }

        #endregion public functions
        }
    }
