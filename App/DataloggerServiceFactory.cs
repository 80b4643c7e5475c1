/*
 * Builds datalogger services for the NX logger types, all working through the one DataloggerDevice
 * held by the factory. Create checks the requested type and returns an NxDatalogger, which passes
 * start, stop, trigger and settings calls to the device along with its own type. Reading logged
 * data reads the settings, then the record header, then the raw segment. It turns the segment into
 * timed records and pairs each record's values by position with the settings' signals. The result
 * is wrapped in NxSignalLoggedData and NxLoggedData, which keep the raw segment bytes as the
 * native format. Operations the device does not offer return false.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.LoggedData;
using GARDEZO.Core.Datalogger.Metadata;
using GARDEZO.Core.Datalogger.Status;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Variable;

namespace App
{
    /// <summary>
    /// Builds the dataloggers of an NXP drive: the default one and, where the drive has it, the
    /// long one, both over the drive's datalogger object.
    /// </summary>
    public class DataloggerServiceFactory : IDataloggerServiceFactory
    {
        /// <summary>
        /// Every service this factory creates shares this device instance, so all loggers talk to
        /// the same device.
        /// </summary>
        private readonly DataloggerDevice device;
        private readonly ICachedVariableValueService variableCacheService;
        private readonly IReferenceFactory referenceFactory;
        private readonly ICurrentTask currentTask;
        private readonly ITimerFactory timerFactory;
        private readonly ILogger logger;

        public DataloggerServiceFactory(DataloggerDevice device, ICachedVariableValueService variableCacheService, IReferenceFactory referenceFactory,
            ICurrentTask currentTask, ITimerFactory timerFactory, ILogger logger)
        {
            this.device = device;
            this.variableCacheService = variableCacheService;
            this.referenceFactory = referenceFactory;
            this.currentTask = currentTask;
            this.timerFactory = timerFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Only the NX loggers are accepted, the long one only where the drive reports it.
        /// </summary>
        public IDataloggerService Create(DataloggerType dataloggerType)
        {
            // NXDefault always passes, and NXLong passes only when SupportsNxLong is true. Any
            // other type throws, and so does NXLong on a device without it.
            if (dataloggerType != DataloggerType.NXDefault && !(dataloggerType == DataloggerType.NXLong && device.SupportsNxLong))
            {
                throw new NotSupportedException(string.Format("Datalogger type {0} is not supported", dataloggerType));
            }

            // Each call asks the timer factory for a new timer, so every created service has its
            // own keep-alive timer.
            return new NxDatalogger(device, dataloggerType, timerFactory.Create(), logger);
        }

        /// <summary>
        /// One NX datalogger. The NX object has no status request, so the keep-alive timer only
        /// checks the connection.
        /// </summary>
        private class NxDatalogger : DataloggerServiceBase
        {
            // The handles the NX object knows its two loggers by.
            private const byte DefaultHandle = 0x03;
            private const byte LongHandle = 0x04;
            /// <summary>
            /// Command byte that ForceTrig sends together with the logger handle; its meaning is
            /// defined by the device.
            /// </summary>
            private const byte TriggerCommand = 6;

            private readonly DataloggerDevice device;
            /// <summary>
            /// Fixed at construction; it selects which logger every device call in this class acts
            /// on.
            /// </summary>
            private readonly DataloggerType type;

            public NxDatalogger(DataloggerDevice device, DataloggerType type, ITimer timer, ILogger logger)
                : base(timer, logger)
            {
                this.device = device;
                this.type = type;
            }

            public override bool IsConnected
            {
                get { return device.IsConnected(); }
            }

            public override bool StartDatalogger()
            {
                return device.StartDatalogging(type);
            }

            public override bool StopDatalogger()
            {
                return device.StopDatalogging(type);
            }

            public override bool ForceTrig()
            {
                byte status;
                // NXLong maps to LongHandle and every other type to DefaultHandle. The status byte
                // from the device is discarded, so the result is only the call's bool.
                return device.SendControlCommand(type == DataloggerType.NXLong ? LongHandle : DefaultHandle, TriggerCommand, 0, out status);
            }

            public override bool GetDataloggerSettings(out IDataloggerSettings settings)
            {
                return device.ReadSettings(out settings, type);
            }

            public override bool SetDataloggerSettings(IDataloggerSettings settings)
            {
                return device.WriteSettings(settings, type);
            }

            public override bool GetNewestDataloggerLogData(out IDataloggerLoggedData logdata)
            {
                // The newest data is history 0, the most recent record.
                return GetDataloggerLogData(out logdata, true, 0);
            }

            /// <summary>
            /// Reads the record's header, then its data segment, and pairs each logged value with
            /// the signal of the logger's settings at that position.
            /// </summary>
            public override bool GetDataloggerLogData(out IDataloggerLoggedData logdata, bool fromFlash = true, int history = 0)
            {
                // Set first so that every early return leaves the out value null.
                logdata = null;
                IDataloggerSettings settings;
                PacketHeader3? header;
                // The checks short-circuit in order: a failed settings read stops before the
                // header read. A nonzero ReadRecordInfo result or a null header also fails. The
                // history argument picks which record's header is read.
                if (!device.ReadSettings(out settings, type) || device.ReadRecordInfo(true, out header, type, history) != 0 || header == null)
                {
                    return false;
                }

                // The header's value says which segment to read; a null segment counts as failure.
                byte[] data = device.ReadSegment(header.Value);
                if (data == null)
                {
                    return false;
                }

                var times = new List<ILoggedTime>();
                foreach (DataloggerDevice.DataRecord record in DataloggerDevice.BuildRecords(header.Value, data, type))
                {
                    var values = new List<ILoggedSignalValue>();
                    // The loop stops at the shorter of the two lists. With 3 signals and 5 values,
                    // only 3 pairs are made and the extra values are dropped. With 5 signals and 3
                    // values, the last two signals get no value in that sample.
                    for (int i = 0; i < settings.Signals.Count && i < record.Values.Length; i++)
                    {
                        values.Add(new LoggedSignalValue(settings.Signals[i], record.Values[i]));
                    }

                    times.Add(new LoggedTimeSample(record.Timestamp, values));
                }

                // The raw segment bytes are kept alongside the decoded samples, and no metadata is
                // attached.
                logdata = new NxLoggedData(settings, new NxSignalLoggedData(times, data), null);
                return true;
            }

            public override bool GetCurrentSignalvalues(out IDataloggerSignalValues statusAndValues)
            {
                // The device offers no live values, so this always reports failure with a null
                // result.
                statusAndValues = null;
                return false;
            }

            public override bool RestoreFactoryDefaults()
            {
                return false;
            }

            public override bool ResetSettings()
            {
                return false;
            }

            protected override void OnTimerElapsed(object state)
            {
                // This only logs a warning. It neither reconnects nor stops the timer, and it does
                // nothing while KeepAlive is off.
                if (KeepAlive && !IsConnected)
                {
                    logger.Warning("Datalogger connection lost");
                }
            }
        }

        private class NxLoggedData : LoggedDataBase
        {
            public NxLoggedData(IDataloggerSettings settings, IDataloggerSignalLoggedData data, IDataloggerMetaData metaData)
                : base(settings, data, metaData)
            {
            }

            public override byte[] InNativeFormat
            {
                // The native format comes from the signal data, which holds the raw segment bytes
                // passed in by GetDataloggerLogData.
                get { return Data.InNativeFormat; }
            }
        }

        private class NxSignalLoggedData : IDataloggerSignalLoggedData
        {
            public NxSignalLoggedData(IList<ILoggedTime> loggedTimes, byte[] nativeFormat)
            {
                LoggedTimes = loggedTimes;
                InNativeFormat = nativeFormat;
            }

            public IList<ILoggedTime> LoggedTimes { get; private set; }

            public byte[] InNativeFormat { get; private set; }
        }
    }
}
