/*
 * DefineMeasurements sets up measurements from points, data types, an interval and a type. Results
 * come back through ValueEvent as points, values and a ushort timestamp. DefineMeasurements and
 * ClearAllMeasurements both default to set 1, and definition defaults to slot 0.
 */
using System.Collections.Generic;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public delegate void MeasurementValuesReceived(
        byte measurementType,
        byte measurementSetId,
        IList<ushort> measurementPoints,
        IList<double> data,
        ushort timeStamp);

    public interface IMeasureObject
    {
        event MeasurementValuesReceived ValueEvent;

        bool DefineMeasurements(
            IList<ushort> measurementPoints,
            IList<ushort> dataTypes,
            ushort timeInterval,
            byte measurementType,
            byte slot = 0,
            byte measurementSetId = 1);

        void ClearAllMeasurements(byte measurementSetId = 1);
    }

    /// <summary>
    /// Each time-stamped type is its plain type plus 0x0A. For example, AllItems 0x01 becomes 0x0B
    /// and ChangedItems 0x02 becomes 0x0C.
    /// </summary>
    public enum MeasurementTypes
    {
        AllItems = 0x01,
        ChangedItems = 0x02,
        AllItemsWhenOneChanged = 0x03,
        AllItemsWithTimeStamp = 0x0B,
        ChangedItemsWithTimeStamp = 0x0C,
        AllItemsWhenOneChangedWithTimeStamp = 0x0D
    }
}
