using System;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Fault;

namespace App
    {
    /// <summary>
    /// Implementation of the IActiveFaultCodeObject
    /// To get the information from the unit, call the method GetActiveFault
    /// </summary>
    public class FaultObject : ProtocolCommandBase, IActiveFaultCodeObject, IFaultHistoryDataObject
        {
        #region	constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">The underling device protocol</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">Indicates if a numeric value should be byte swapped. True - store with the least significant byte first</param>
        public FaultObject ( ISyncDeviceProtocol protocol, ILogger logger, Boolean useIntelByteOrder = false )
            : base ( protocol, logger, useIntelByteOrder )
            {
            }

        #endregion constructor

        #region public functions

        /// <summary>
        /// Tries to get all active faults.
        /// The number of faults is returned in numberOfFaults, the faults themselves are returned in fault.
        /// </summary>
        /// <param name="number">Number of faults to be requested</param>
        /// <param name="numberOfFaults">Number of faults</param>
        /// <param name="fault">Faults list</param>
        public void GetActiveFault ( Byte number, out Byte numberOfFaults, out IFaultStructure fault )
            {
            // Object 18 is the active-fault list; GetHistoryFault uses 19 through the same request
            // layout, so the two differ only in this number.
            GetFault ( 18, number, out numberOfFaults, out fault );
            // The log shows the requested count beside the count the unit reported, which may
            // differ.
            logger.DebugWithFormat ( "Number of active faults:{0} - {1}", number, numberOfFaults );
            if ( fault != null )
                {
                logger.Debug ( "Got faults" );
                }
            }

        /// <summary>
        /// Tries to get all history faults.
        /// The number of faults is returned in numberOfFaults, the faults themselves are returned in fault.
        /// </summary>
        /// <param name="number">Number of faults to be requested</param>
        /// <param name="numberOfFaults">Number of faults</param>
        /// <param name="fault">Faults list</param>
        public void GetHistoryFault ( Byte number, out Byte numberOfFaults, out IFaultStructure fault )
            {
            // Object 19 holds past faults; the reply is decoded exactly like the active list.
            GetFault ( 19, number, out numberOfFaults, out fault );
            logger.DebugWithFormat ( "Number of history faults:{0} - {1}", number, numberOfFaults );
            if ( fault != null )
                {
                logger.Debug ( "Got faults" );
                }
            }

        #endregion public functions

        #region private functions

        /// <summary>
        /// Common function to get faults
        /// </summary>
        /// <param name="objectNumber">The object number. 18 for active faults, 19 for history faults</param>
        /// <param name="requestedFaults">number of faults requested.</param>
        /// <param name="numberOfFaults">The returned number of faults.</param>
        /// <param name="fault">The returned faults</param>
        private void GetFault ( Byte objectNumber,
                                Byte requestedFaults,
                                out Byte numberOfFaults,
                                out IFaultStructure fault )
            {
            // The request payload is a single byte, the number of faults wanted.
            Byte[] dataToRead = { requestedFaults };

            IDeviceProtocolMessage response;
            // The response is read without a null check, so a failed read surfaces as an exception
            // here rather than as a null fault.
            protocol.SendRead ( new DeviceProtocolMessage ( objectNumber, dataToRead, MessageType.ANSWER ), out response );

            // The first reply byte is the count the unit reports, independent of how many fault
            // bytes follow.
            numberOfFaults = response.Data[ 0 ];

            // A reply of only the count byte yields a null fault; otherwise decoding starts at
            // offset 1, right after the count, using the configured byte order.
            fault = ( response.Data.Length > 1 ) ? new FaultStructure ( response.Data, 1, isLittleEndian ) as IFaultStructure : null;
            }

        #endregion private functions
        }
    }
