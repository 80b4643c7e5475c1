/*
 * Holds one logged time point: a microsecond timestamp and its signal values, fixed at
 * construction.
 */
using GARDEZO.Core.Datalogger.LoggedData;
using System.Collections.Generic;

namespace App
{
    public class LoggedTimeSample : ILoggedTime
    {
        public LoggedTimeSample(long TimeUs, IList<ILoggedSignalValue> SignalValues)
        {
            this.TimeUs = TimeUs;
            // The caller's list is kept by reference, so later changes to it show through
            // SignalValues.
            this.SignalValues = SignalValues;
        }

        private long timeUs;
        public long TimeUs { get { return timeUs; } private set { timeUs = value; } }

        private IList<ILoggedSignalValue> signalValues;
        public IList<ILoggedSignalValue> SignalValues { get { return signalValues; } private set { signalValues = value; } }
    }
}
