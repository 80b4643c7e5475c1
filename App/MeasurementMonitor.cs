using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.MonitoringService;
using GARDEZO.Core.Common.Monitoring;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class MeasurementMonitor : IMonitoringService
    {
        protected IMeasureObject measureObject;
        protected Dictionary<ushort, IReference> referencesByIndex =
                                             new Dictionary<ushort, IReference>();

        public MeasurementMonitor(IMeasureObject measureObject)
        {
            this.measureObject = measureObject;
            this.measureObject.ValueEvent += OnMeasurementValuesReceived;
        }

        #region Public properties

        /// <summary>
        /// Event raised when values are received and this service is configured as the '
        /// informationService' of the connected drive.
        /// </summary>
        public event MonitoredValuesReceived ValueEvent;

        #endregion

        /// <summary>
        /// Define the values to be sent in monitoring
        /// </summary>
        /// <param name="measurementPoints">list of parameters along with motor to monitor</param>
        /// <param name="dataTypes">list of data types of the parameters to monitor</param>
        /// <param name="timeInterval">interval between samples in msec</param>
        /// <param name="slot">value of Slot Number <remarks>This should be always 0 only</remarks></param>
        /// <param name="measurementType">value of measurement type, default 
        /// MeasurementTypes.AllItemsWithTimeStamp MeasurementTypes.ValuesOnlyWithoutTimeStamp</param>
		public bool DefineMeasurements(IList<IReference> measurementPoints, IList<ushort> dataTypes,
                                       uint timeInterval, byte slot,
                                       MeasurementTypes measurementType = MeasurementTypes.AllItemsWithTimeStamp)
		{
		    if (measurementPoints != null)
		    {
		        // The measurement channel takes at most eight parameters per definition.
		        if (measurementPoints.Count > 8)
		        {
		            throw new NotSupportedException("More than the 8 parameters currently not supported");
		        }
		    }
		    IList<ushort> codeIds = new List<ushort>(measurementPoints.Count);

			for (int i = 0; i < measurementPoints.Count; i++)
            {
                // The encoded index serves both as the code sent to the device and as the map key,
                // so received code IDs can be looked up directly.
                var ix = (ushort) SignMagnitudeConverter.EncodeSignMagnitude(measurementPoints[i].Index);
                codeIds.Add(ix);
			    // Dictionary.Add throws on a duplicate key. Repeating an index, or defining again
			    // without ClearAllMeasurements, fails partway with the earlier points already
			    // added.
			    referencesByIndex.Add(ix, measurementPoints[i]);
            }

            // The interval is sent in 10 ms units and truncated. For example, 250 ms gives 25, 95
            // ms gives 9, and anything under 10 ms gives 0. The ushort cast wraps above 655359 ms.
            return measureObject.DefineMeasurements(codeIds, dataTypes, 
                                                      (ushort)(timeInterval/10),
                                                      (byte)measurementType, 0, 1);

		}

	    /// <summary>
		///  Clear all the specified measurements
		/// </summary>
		public void ClearAllMeasurements()
		{
			 // The device-side definitions are cleared before the local map, so later batches can
			 // no longer be resolved.
			 measureObject.ClearAllMeasurements(1);
            referencesByIndex.Clear();
        }

	    /// <summary>
		/// Event handler for new measured values. Pack the raw data and forward to
		/// the ValueEvent.
		/// </summary>
		protected void OnMeasurementValuesReceived(byte motorId,
                                                         byte itemset,
                                                         IList<ushort> codeIds,
                                                         IList<double> values,
                                                         ushort monitoringPoint)
	    {
	        var measVals = new List<IMeasuredValue>();
	        // Readings are only packed when a listener is attached; otherwise the batch is
	        // dropped.
	        if (ValueEvent != null)
	        {
	            for (int i = 0; i < codeIds.Count; i++)
	            {
	                // Every received code ID must have been registered by DefineMeasurements.
	                // Readings arriving after ClearAllMeasurements throw KeyNotFoundException.
	                IMeasuredValue mv = new MeasuredValue(referencesByIndex[codeIds[i]],
	                                                                    values[i],
	                                                                    monitoringPoint);
	                measVals.Add(mv);
	            }
	            ValueEvent(measVals);
	        }
        }
    }
}
