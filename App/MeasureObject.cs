/*
 * Configures measurement sets on a device through the synchronous protocol and decodes the
 * measurement values it pushes through the asynchronous protocol, raising ValueEvent with them.
 * DefineMeasurements records each set's point IDs, the data type of every point and each set's
 * event type in three dictionaries, then writes the set definition as object 0x03. OnDataReceived,
 * subscribed in the constructor, reads those same dictionaries to learn which points a frame holds
 * and how many bytes each value takes, so a set must be defined before its pushed values can be
 * decoded. ExtendedMeasurements, set while defining types 11 to 13, changes both the event type
 * that is sent and how received frames are parsed. ClearAllMeasurements sends a clear frame and
 * forgets only the set's event type.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Transport.HMI;

namespace App
    {
    /// <summary>
    /// This class implements a helper class for measurement of parameters
    /// </summary>
    public class MeasureObject : IMeasureObject
        {
        #region protected fields

        /// <summary>
        /// Underlying sync protocol
        /// </summary>
        protected ISyncDeviceProtocol SyncProtocol;

        /// <summary>
        /// Underlying async protocol
        /// </summary>
        protected IAsyncDeviceProtocol AsyncProtocol;

        /// <summary>
        /// The logger.
        /// </summary>
        protected ILogger Logger;

        /// <summary>
        /// use Intel byte order.
        /// </summary>
        protected Boolean BigEndian;

        /// <summary>
        /// Is Slot measurement supported or not
        /// </summary>
        protected Boolean ExtendedMeasurements;

        /// <summary>
        /// The measurement value point infor for each measurement set
        /// </summary>
        protected Dictionary<Byte, IList<UInt16>> MeasurementPointsBySet = new Dictionary<byte, IList<UInt16>> ();

        /// <summary>
        /// The measurement type for each measurement set
        /// </summary>
        protected Dictionary<Byte, Byte> MeasurementTypeBySet = new Dictionary<byte, byte> ();

        /// <summary>
        /// The map between the Parameter Id and Data type for each value point
        /// </summary>
        protected Dictionary<UInt16, UInt16> DataTypeByPoint = new Dictionary<ushort, ushort> ();

        #endregion protected fields

        #region Constructor

        /// <summary>
        /// Provide a constructor to this class.
        /// </summary>
        /// <param name="syncProtocol">Underlying protocol used to read data from device.</param>
        /// <param name="asyncProtocol">Underlying protocol used to receive measurement data.</param>
        /// <param name="logger">A logger</param>
        /// <param name="useIntelByteOrder">if set to <c>true</c> use the byte order that is used by Intel processors and PCs - LSB First.</param>
        public MeasureObject ( ISyncDeviceProtocol syncProtocol,
                               IAsyncDeviceProtocol asyncProtocol,
                               ILogger logger,
                               Boolean useIntelByteOrder = false )
            {
            SyncProtocol = syncProtocol;
            AsyncProtocol = asyncProtocol;
            // The flag is passed unchanged as the byte-order argument of every EndianBitConverter
            // call in this class, both when encoding requests and when decoding pushed values.
            BigEndian = useIntelByteOrder;
            Logger = logger;
            // asyncProtocol must not be null here, otherwise construction fails with a
            // NullReferenceException before the handler is attached.
            AsyncProtocol.DataReceived += new ProtocolDataReceived ( OnDataReceived );
            }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// This event will be fired every time a set of measurement values is received from the device or network.
        /// </summary>
        public event MeasurementValuesReceived ValueEvent;

        #endregion Properties

        #region Inteface methods

        /// <summary>
        /// Define the Measurment , Define the parameter Id and event type.
        /// Set of parameter defined by the same measurementSetId are sent to the device as a collection.
        /// </summary>
        /// <param name="measurementPoints">Parameter Id's for which the measurement needs to be configured.</param>
        /// <param name="dataTypes">Data type of the parameter</param>
        /// <param name="timeInterval">Time interval between the two measurements.</param>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <param name="slot">Slot for measurement, 255 for Online Measurment</param>
        /// <param name="measurementSetId">Measurement set ID, to be used to identify measurement points. Use 1 as default</param>
        /// <returns>Returns true or false based on the message type response.</returns>
        public Boolean DefineMeasurements ( IList<UInt16> measurementPoints,
                                            IList<UInt16> dataTypes,
                                            UInt16 timeInterval,
                                            Byte measurementType,
                                            Byte slot = 0,
                                            Byte measurementSetId = 1 )
            {
            // Replaces any earlier point list for the same set ID; the caller's list is stored by
            // reference, so later changes to it also change how incoming frames of this set are
            // decoded.
            MeasurementPointsBySet[ measurementSetId ] = measurementPoints;

            // dataTypes must have at least as many entries as measurementPoints, or indexing
            // throws. Types are keyed by point ID alone and shared by all sets, so a point defined
            // in two sets keeps the type of the last definition.
            for ( int i = 0; i < measurementPoints.Count; i++ )
                {
                DataTypeByPoint[ measurementPoints[ i ] ] = dataTypes[ i ];
                }
            #region check distributed measurement points
            // Only types 11, 12 and 13 query the device; for any other type ExtendedMeasurements
            // keeps whatever value an earlier call left, which still affects later frame parsing.
            if ( measurementType == 11 || measurementType == 12 || measurementType == 13 )
                {
                Byte[] checkPointDataFormat = new Byte[3];
                checkPointDataFormat[0] = 0;    //doOpCode
                checkPointDataFormat[1] = 1;    //doObject
                checkPointDataFormat[2] = 3;    //doDataTransferFormatNr

                // Starts optimistic; a thrown exception or a reply that does not match the
                // accepted pattern turns the flag back off.
                ExtendedMeasurements = true;
                try
                    {
                    IDeviceProtocolMessage message;
                    SyncProtocol.SendRead ( new DeviceProtocolMessage ( 0x28, checkPointDataFormat, MessageType.ANSWER ), out message );
                    // The device counts as supporting extended measurements only when its reply's
                    // first two bytes are zero and its third byte is nonzero.
                    if ( message == null || ( message.Data[ 0 ] != 0x00 || message.Data[ 1 ] != 0x00 || message.Data[ 2 ] == 0x00 ) )
                        ExtendedMeasurements = false;
                    }
                catch ( System.Exception )
                    {
                    ExtendedMeasurements = false;
                    }
                }
            #endregion

            // Frame layout: byte 0 point count, byte 1 event type, byte 2 set ID, byte 3 slot,
            // bytes 4 and 5 the interval, then two bytes per point ID. For example, three points
            // give a 12-byte frame.
            Byte[] measureData = new Byte[6 + ( 2 * measurementPoints.Count )];
            #region map the event type id based on measurement type
            // Without extended support the types 11, 12 and 13 are sent as 1, 2 and 3; for example
            // a request for type 12 sends 2. With support the type is sent as given.
            if ( !ExtendedMeasurements )
                {
                switch ( measurementType )
                    {
                    case 11: measureData[1] = 1; break;
                    case 12: measureData[1] = 2; break;
                    case 13: measureData[1] = 3; break;
                    default: measureData[1] = measurementType; break;
                    }
                }
            else
                {
                measureData[1] = measurementType;
                }
            #endregion

            // The event type actually sent is stored, since ClearAllMeasurements must repeat it
            // when clearing the set.
            MeasurementTypeBySet[measurementSetId] = measureData[1];
            // The count is truncated to one byte, so 256 points would be sent as a count of 0
            // while all 256 IDs are still written.
            measureData[0] = (Byte) ( measurementPoints.Count );
            measureData[2] = measurementSetId;
            measureData[3] = slot;

            #region write time interval
            // An interval of 0 is replaced by 1, so the device never receives a zero time base.
            if ( timeInterval >= 1 )
                {
                EndianBitConverter.WriteUInt16 ( measureData, 4, timeInterval, BigEndian );
                }
            else /*overside the time base sent from the application*/
                {
                EndianBitConverter.WriteUInt16 ( measureData, 4, 1, BigEndian );//write 1 for time base
                }
            #endregion
            for ( Int32 i = 0; i < measurementPoints.Count; i++ )
                {
                // Point i goes to offset 6 + 2i; for example the second point (i = 1) occupies
                // bytes 8 and 9.
                EndianBitConverter.WriteUInt16 ( measureData, 6 + ( 2 * i ), measurementPoints[i], BigEndian );
                }
            IDeviceProtocolMessage response;

            SyncProtocol.SendWriteWithResponse ( new DeviceProtocolMessage ( 0x03, measureData, MessageType.ANSWER ), out response );
            // Success is signalled only by a zero first byte in the device's reply; the reply is
            // read without a null or length check.
            if ( response.Data[ 0 ] == 0x0 )
                return true;
            else
                return false;
            }

        /// <summary>
        /// For all clearing all registered measurements.
        /// </summary>
        /// <param name="measurementSetId">Measurement set ID, a value of 255 indicates to clear all defined measurements</param>
        public void ClearAllMeasurements ( Byte measurementSetId = 1 )
            {
            // The clear frame is three bytes: 0, the stored event type and the set ID. For a set
            // ID with no stored type, including 255 unless a set 255 was defined, the type and ID
            // bytes are both sent as 0.
            Byte[] measureData = new Byte[] { 0, MeasurementTypeBySet.ContainsKey ( measurementSetId ) ? MeasurementTypeBySet[measurementSetId] : (Byte) 0, MeasurementTypeBySet.ContainsKey ( measurementSetId ) ? measurementSetId : (Byte) 0x0 };
            // Only the event type is forgotten; the point list and the point data types remain, so
            // frames arriving after the clear still decode.
            Boolean res = MeasurementTypeBySet.Remove ( measurementSetId );
            // Sent without waiting for a reply, so the caller gets no indication whether the
            // device accepted the clear.
            SyncProtocol.SendWrite ( new DeviceProtocolMessage ( 0x03, measureData, MessageType.ANSWER ) );
            }

        #endregion Inteface methods

        #region Protcol Messages

        /// <summary>
        /// Notify message received from device. 
        /// </summary>
        /// <param name="sender">IAsyncDeviceProtocol</param>
        /// <param name="message">The message received from the device.</param>
        protected internal void OnDataReceived ( IAsyncDeviceProtocol sender, IDeviceProtocolMessage message )
            {
            // Frames are decoded only when a subscriber exists, the object is 8, the first byte is
            // not 255 and at least three bytes arrived. Header bytes are event type, set ID and
            // value count; a count of 0 raises no event.
            List<Double> values = new List<Double> ();

            if ( ValueEvent != null )
                {
                if ( message.Object == 8 )
                    {
                    if ( message.Data.Length > 0 && message.Data[0] != 255 )
                        {
                        if ( message.Data.Length >= 3 )
                            {
                            Byte eventType = message.Data[0];
                            Byte measurementSetId = message.Data[1];
                            Byte numberOfParameterValues = message.Data[2];

                            if ( numberOfParameterValues > 0 )
                                {
                                #region read time stamp
                                UInt16 timeStamp;
                                // A device time stamp (bytes 3 and 4) is read only for extended
                                // types 11 to 13; all other frames get the millisecond part (0 to
                                // 999) of the local clock instead.
                                if ( ExtendedMeasurements )
                                    {
                                    switch ( eventType )
                                        {
                                        case 11:
                                        case 12:
                                        case 13:
                                            // Header plus a two-byte time stamp needs five bytes;
                                            // shorter frames are dropped silently.
                                            if ( message.Data.Length < 5 )
                                                {
                                                return;
                                                }
                                            timeStamp = EndianBitConverter.ReadUInt16 ( message.Data, 3, BigEndian );
                                            break;
                                        default:
                                            {
                                            DateTime now = DateTime.Now;
                                            timeStamp = (UInt16) now.Millisecond;
                                            break;
                                            }
                                        }
                                    }
                                else
                                    {
                                    DateTime now = DateTime.Now;
                                    timeStamp = (UInt16) now.Millisecond;
                                    }
                                #endregion
                                #region read measurementPointList
                                IList<UInt16> measurementPointList;

                                Int32 i;

                                // Types 1, 3, 11 and 13 rely on the point list stored by
                                // DefineMeasurements for the set ID, so frames for an undefined
                                // set are dropped. Every other type carries its point IDs in the
                                // frame itself.
                                switch ( eventType )
                                    {
                                    case 1:
                                    case 3:
                                    case 11:
                                    case 13:
                                        if ( !MeasurementPointsBySet.TryGetValue ( measurementSetId, out measurementPointList ) )
                                            {
                                            return;
                                            }
                                        // Values begin after the header, plus the two time-stamp
                                        // bytes for extended types 11 and 13.
                                        i = ( ExtendedMeasurements && ( eventType == 11 || eventType == 13 ) ) ? 5 : 3;
                                        break;
                                    default:
                                        // Type 12 frames always have a two-byte time stamp before
                                        // the point IDs, regardless of ExtendedMeasurements. For
                                        // example a type 12 frame with two values has IDs at bytes
                                        // 5 to 8 and values from byte 9.
                                        if ( eventType == 12 )
                                            {
                                            i = 5;
                                            }
                                        else
                                            {
                                            i = 3;
                                            }
                                        // The frame must hold every announced point ID, or it is
                                        // dropped before any ID is read.
                                        if ( i + ( numberOfParameterValues ) * 2 > message.Data.Length )
                                            {
                                            return;
                                            }
                                        measurementPointList = new List<UInt16> ();
                                        for ( Int32 c = i; c < i + ( numberOfParameterValues ) * 2; c += 2 )
                                            {
                                            measurementPointList.Add ( EndianBitConverter.ReadUInt16 ( message.Data, c, BigEndian ) );
                                            }
                                        // Moves the read position past the point IDs so that value
                                        // decoding starts right after them.
                                        i += ( numberOfParameterValues ) * 2;
                                        break;
                                    }
                                #endregion

                                // The frame may announce fewer values than the stored list holds,
                                // but never more; extra announced values drop the frame.
                                if ( numberOfParameterValues > measurementPointList.Count )
                                    {
                                    return;
                                    }

                                Int32 length = 0;
                                // After each value the position i advances by the size of the
                                // value just read, taken from IecTypeTable for the point's data
                                // type.
                                for ( Int32 c = 0; c < numberOfParameterValues; c++, i += length )
                                    {
                                    UInt16 type;
                                    // A point whose type was never recorded by DefineMeasurements
                                    // drops the whole frame, including values already decoded.
                                    if ( !DataTypeByPoint.TryGetValue ( measurementPointList[c], out type ) )
                                        {
                                        return;
                                        }
                                    length = IecTypeTable.GetSizeInBytes ( type );
                                    // A negative size or a value running past the frame's end
                                    // drops the frame; no partial value list is raised.
                                    if ( length < 0 || i + length > message.Data.Length )
                                        {
                                        return;
                                        }
                                    // Type codes map as follows: 2 is a signed byte; 1, 6 and 17
                                    // one unsigned byte; 7 UInt16; 3 and 18 Int16; 8 UInt32; 4 and
                                    // 19 Int32; 10 a scaled double.
                                    switch ( type )
                                        {
                                        case 2:
                                            {
                                            // The cast reinterprets the raw byte as signed, so
                                            // 0xFF yields -1 and 0x7F yields 127.
                                            values.Add ( (sbyte) message.Data[i] ); break;
                                            }
                                        case 1:
                                        case 6:
                                        case 17:
                                            {
                                            values.Add ( message.Data[i] ); break;
                                            }
                                        case 7:
                                            {
                                            values.Add ( EndianBitConverter.ReadUInt16 ( message.Data, i, BigEndian ) );
                                            break;
                                            }
                                        case 3:
                                        case 18:
                                            {
                                            values.Add ( EndianBitConverter.ReadInt16 ( message.Data, i, BigEndian ) );
                                            break;
                                            }
                                        case 8:
                                            {
                                            values.Add ( EndianBitConverter.ReadUInt32 ( message.Data, i, BigEndian ) );
                                            break;
                                            }
                                        case 4:
                                        case 19:
                                            {
                                            values.Add ( EndianBitConverter.ReadInt32 ( message.Data, i, BigEndian ) );
                                            break;
                                            }
                                        case 10:
                                            {
                                            values.Add ( EndianBitConverter.ReadScaledDouble ( message.Data, i, BigEndian ) );
                                            break;
                                            }
                                        default:
                                            {
                                            // Unknown types still advance the position by their
                                            // table size, so later values in the frame stay
                                            // aligned while this one is reported as NaN.
                                            values.Add ( Double.NaN ); break;
                                            }
                                        }
                                    }

                                // values holds exactly the announced count, while
                                // measurementPointList may be longer for stored sets, since it is
                                // the very list given to DefineMeasurements.
                                ValueEvent ( eventType,
                                             measurementSetId,
                                             measurementPointList,
                                             values,
                                             timeStamp );
                                }
                            }
                        }
                    }
                }
            }

        #endregion Protcol Messages
        }
    }
