using System.Collections.Generic;
using GARDEZO.Core.Datalogger.Metadata;

namespace GARDEZO.Core.Datalogger.LoggedData
{
    /// <summary>
    /// One log read from a datalogger.
    /// </summary>
    public interface IDataloggerLoggedData
    {
        byte[] InNativeFormat { get; }

        IDataloggerSettings Settings { get; }

        IDataloggerSignalLoggedData Data { get; }

        IDataloggerMetaData MetaData { get; }
    }

    public interface IDataloggerSignalLoggedData
    {
        IList<ILoggedTime> LoggedTimes { get; }

        byte[] InNativeFormat { get; }
    }

    /// <summary>
    /// The signal values of one sample time.
    /// </summary>
    public interface ILoggedTime
    {
        long TimeUs { get; }

        IList<ILoggedSignalValue> SignalValues { get; }
    }

    public interface ILoggedSignalValue
    {
        IDataloggerSignal Signal { get; }

        double Value { get; }
    }
}
