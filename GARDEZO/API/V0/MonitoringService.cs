/*
 * Wraps an IMonitoringService: measurement setup and clearing are forwarded, and value
 * notifications from the wrapped service are raised again through this class's own ValueEvent.
 */
using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Common.Monitoring;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.MonitoringService;
using GARDEZO.Core.Transport.HMI.Object;

namespace GARDEZO.API.V0
{
    public class MonitoringService : MappableBase<IMonitoringService>
    {
        public event MonitoredValuesReceived ValueEvent;

        public MonitoringService(IMonitoringService original) : base(original)
        {
            // Subscribed once here, so every notification the wrapped service raises passes
            // through OnValuesReceived.
            OriginalObject.ValueEvent += OnValuesReceived;
        }

        public bool DefineMeasurements(IList<IReference> measurementPoints, IList<ushort> dataTypes, uint timeInterval, byte slot)
        {
            // Always requests MeasurementTypes.AllItemsWithTimeStamp; callers cannot choose
            // another measurement type through this method.
            return OriginalObject.DefineMeasurements(measurementPoints,
                                                     dataTypes,
                                                     timeInterval,
                                                     slot,
                                                     MeasurementTypes.AllItemsWithTimeStamp);
        }

        public void ClearAllMeasurements()
        {
            OriginalObject.ClearAllMeasurements();
        }

        protected void OnValuesReceived(IList<IMeasuredValue> monitoredValues)
        {
            // Copying the delegate first means a concurrent unsubscribe between the null check and
            // the call cannot cause a NullReferenceException; with no subscribers the values are
            // dropped.
            MonitoredValuesReceived handler = ValueEvent;
            if (handler != null)
            {
                handler(monitoredValues);
            }
        }
    }
}
