using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Datalogger.LoggedData;
using GARDEZO.Core.Datalogger.Status;
using GARDEZO.Core.Datalogger.Trigger;

namespace GARDEZO.Core.Datalogger
{
    /// <summary>
    /// Raised with each status a datalogger reports.
    /// </summary>
    public delegate void DataloggerStatusEvent(IDataloggerSignalValues statusAndValues, DataloggerType type);

    /// <summary>
    /// Creates the datalogger services of a drive.
    /// </summary>
    public interface IDataloggerServiceFactory
    {
        IDataloggerService Create(DataloggerType dataloggerType);
    }

    /// <summary>
    /// One datalogger of a drive: control, settings and logged data.
    /// </summary>
    public interface IDataloggerService
    {
        bool IsConnected { get; }

        bool StartDatalogger();

        bool StopDatalogger();

        bool ForceTrig();

        bool GetDataloggerSettings(out IDataloggerSettings settings);

        bool SetDataloggerSettings(IDataloggerSettings settings);

        bool GetNewestDataloggerLogData(out IDataloggerLoggedData logdata);

        bool GetDataloggerLogData(out IDataloggerLoggedData logdata, bool fromFlash = true, int history = 0);

        bool GetCurrentSignalvalues(out IDataloggerSignalValues statusAndValues);

        bool RestoreFactoryDefaults();

        bool ResetSettings();

        event DataloggerStatusEvent DataloggerStatus;

        short StatusPollInterval { get; set; }

        bool KeepAlive { get; set; }
    }

    /// <summary>
    /// A signal a datalogger records.
    /// </summary>
    public interface IDataloggerSignal
    {
        string Name { get; }

        IReference Reference { get; }

        string Comment { get; }

        uint DataType { get; }

        SignalCategoryType Category { get; }

        bool IsReadOnlyParameter { get; }
    }

    /// <summary>
    /// Signals, trigger and configuration of a datalogger.
    /// </summary>
    public interface IDataloggerSettings
    {
        IList<IDataloggerSignal> Signals { get; set; }

        IDataloggerTrigger Trigger { get; set; }

        IDataloggerConfig Config { get; }

        byte[] InNativeFormat { get; }
    }

    /// <summary>
    /// Sampling and storage configuration of a datalogger.
    /// </summary>
    public interface IDataloggerConfig
    {
        ushort SampleRate { get; set; }

        OperatorType? OperatorType { get; set; }

        byte TriggerPosition { get; set; }

        byte LogLength { get; set; }

        TriggerMode Mode { get; set; }

        SettingsStored SettingsStored { get; set; }

        OverWriteType OverWrite { get; set; }

        MemoryType Disk { get; set; }
    }

    public enum DataloggerType
    {
        NXDefault,
        NXLong,
        V100Primary,
        V100Secondary
    }

    /// <summary>
    /// Relation of a trigger condition; Greater and Lower are other names of GreaterThan and
    /// LessThan.
    /// </summary>
    public enum OperatorType
    {
        Unkown,
        Off,
        Equal,
        Different,
        GreaterThan,
        GreaterOrEqual,
        LessThan,
        LessOrEqual,
        Rising,
        Falling,
        Value,
        GreaterThanOneOrLessThanTwo,
        LessThanOneAndGreaterThanTwo,
        Greater = GreaterThan,
        Lower = LessThan
    }

    public enum LogicalOperator
    {
        And,
        Or
    }

    public enum TriggerMode
    {
        Unknown,
        Single,
        Auto
    }

    public enum OverWriteType
    {
        Unkown,
        No,
        Yes
    }

    public enum MemoryType
    {
        Unkown,
        RAM,
        Flash
    }

    public enum SettingsStored
    {
        NotStored,
        Stored
    }

    /// <summary>
    /// What a signal's reference names.
    /// </summary>
    public enum SignalCategoryType
    {
        NotUsed,
        Index,
        Address,
        ID,
        MTR,
        VariableName,
        Constant,
        BitMask,
        FaultCode,
        FaultID
    }

    /// <summary>
    /// State of the datalogger: bit 0 of its status word.
    /// </summary>
    public enum MainState
    {
    }

    /// <summary>
    /// Trigger state of a buffer: two bits of the status word.
    /// </summary>
    public enum TriggerState
    {
        NotAvailable
    }

    /// <summary>
    /// State of a buffer: two bits of the status word.
    /// </summary>
    public enum BufferState
    {
        NotAvailable
    }

    /// <summary>
    /// Commands sent to a datalogger as one byte.
    /// </summary>
    public enum DataloggerControlCommand : byte
    {
        Start,
        Stop,
        ForceTrigger,
        Restart,
        DeleteConfigurations,
        DataLogSelectStartWriteProgress,
        DataLogEndWriteProgress
    }

    /// <summary>
    /// Condition a configuration triggs on.
    /// </summary>
    public enum TriggingCondition
    {
    }
}
