/*
 * Sets up periodic drive measurements and pushes sampled values to ValueEvent subscribers.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Monitoring;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.HMI.Object;

namespace GARDEZO.Core.Drive.MonitoringService
{
    public delegate void MonitoredValuesReceived(IList<IMeasuredValue> data);

    public interface IMonitoringService
    {
        event MonitoredValuesReceived ValueEvent;

        /// <summary>
        /// slot defaults to 0 and measurementType to AllItemsWithTimeStamp. Measured values arrive
        /// through ValueEvent, not through the bool return.
        /// </summary>
        bool DefineMeasurements(IList<IReference> measurementPoints, IList<ushort> dataTypes, UInt32 timeInterval, byte slot = 0, MeasurementTypes measurementType = MeasurementTypes.AllItemsWithTimeStamp);

        void ClearAllMeasurements();
    }
}
