/*
 * Integer-backed enumerations naming codes for errors, results, states, modes, commands,
 * parameters, services, alarms and priorities; each member's number is set explicitly, so casting
 * a raw integer gives a named member only when that exact number is listed.
 */
namespace App
{
    /// <summary>
    /// The values have gaps, such as 8, 10 and 12 to 14; casting one of those gives an unnamed
    /// ErrorCode2 whose ToString is just the number. Every listed value, up to 255, fits in one
    /// byte, though the underlying type is int.
    /// </summary>
    public enum ErrorCode2
    {
        None = 0,
        Timeout = 1,
        Busy = 2,
        Aborted = 3,
        Refused = 4,
        Overflow = 5,
        InvalidLength = 6,
        InvalidState = 7,
        Unsupported = 9,
        Checksum = 11,
        NotFound = 15,
        AccessDenied = 17,
        Unknown = 18,
        VendorFirst = 130,
        VendorSecond = 131,
        VendorThird = 132,
        ExtendedCode238 = 238,
        ExtendedCode239 = 239,
        ExtendedCode240 = 240,
        ExtendedCode241 = 241,
        ExtendedCode242 = 242,
        ExtendedCode243 = 243,
        ExtendedCode244 = 244,
        ExtendedCode245 = 245,
        ExtendedCode246 = 246,
        ExtendedCode247 = 247,
        ExtendedCode248 = 248,
        ExtendedCode249 = 249,
        ExtendedCode250 = 250,
        ExtendedCode251 = 251,
        ExtendedCode252 = 252,
        ExtendedCode253 = 253,
        ExtendedCode254 = 254,
        ExtendedCode255 = 255
    }

    public enum ConnectionState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Reconnecting = 3,
        Suspended = 4,
        Closed = 5
    }

    /// <summary>
    /// Failed is the only negative member and Success is zero, so default(ResultCode) is Success.
    /// </summary>
    public enum ResultCode
    {
        Failed = -1,
        Success = 0,
        InvalidArgument = 10,
        InvalidHandle = 11,
        InvalidOperation = 12,
        NotInitialized = 13,
        Busy = 14,
        Cancelled = 15,
        NotSupported = 16,
        DeviceMissing = 20,
        CrcMismatch = 21,
        VersionMismatch = 22,
        AuthFailed = 23,
        Locked = 24,
        Expired = 25,
        Corrupt = 26
    }

    public enum OperatingMode
    {
        Idle = 0,
        Starting = 1,
        Running = 2,
        Pausing = 3,
        Paused = 4,
        Stopping = 5,
        Stopped = 6,
        Faulted = 7,
        Calibrating = 8,
        Updating = 9,
        Diagnostic = 10
    }

    /// <summary>
    /// Numbering starts at 1, so default(DataType2), which is 0, matches no member.
    /// </summary>
    public enum DataType2
    {
        Int8 = 1,
        Int16 = 2,
        Int32 = 3,
        UInt32 = 4,
        Float = 5,
        Text = 6
    }

    public enum ChannelMode
    {
        Off = 0,
        Input = 1,
        Output = 2
    }

    public enum LogLevel
    {
        Verbose = 0,
        Debug = 1,
        Information = 2,
        Error = 3
    }

    /// <summary>
    /// Members run from 100 to 105, so the zero default matches none of them.
    /// </summary>
    public enum MessageType2
    {
        Request = 100,
        Response = 101,
        Notification = 102,
        Acknowledge = 103,
        Heartbeat = 104,
        ErrorReport = 105
    }

    /// <summary>
    /// Failure members are negative and completion members positive; zero has no name.
    /// </summary>
    public enum ExitCode
    {
        FatalFailure = -8,
        Interrupted = -7,
        Invalid = -2,
        Partial = 1,
        Complete = 2
    }

    internal enum AccessLevel
    {
        None = 0,
        ReadOnly = 1,
        ReadWrite = 2,
        Administrator = 3
    }

    public enum CommandCode
    {
        Nop = 0,
        Start = 10,
        Stop = 11,
        Reset = 12,
        ReadConfig = 20,
        WriteConfig = 21,
        ReadData = 22,
        WriteData = 23,
        Erase = 24,
        Verify = 25,
        Calibrate = 30,
        ReadSensor = 40,
        WriteSensor = 41,
        ReadLog = 42,
        ClearLog = 43,
        Update = 44
    }

    /// <summary>
    /// No Flags attribute is applied. Urgent (192) equals Final (128) plus Acknowledge (64), while
    /// FinalAck (160) is Final plus 32, a bit that no member names on its own.
    /// </summary>
    public enum ControlFlags
    {
        Final = 128,
        FinalAck = 160,
        Acknowledge = 64,
        Urgent = 192,
        None = 0
    }

    public enum DriveState
    {
        Stopped = 0,
        Starting = 1,
        Running = 2,
        Stopping = 3,
        Faulted = 4
    }

    /// <summary>
    /// The numbers are sparse (for example, 11 and 14 to 32 are absent), so parameter IDs must be
    /// matched by value, not by position in the list.
    /// </summary>
    public enum ParameterId
    {
        Voltage = 0,
        Current = 1,
        Power = 2,
        Frequency = 3,
        Resistance = 4,
        Pressure = 5,
        Flow = 6,
        Level = 7,
        Position = 8,
        Angle = 9,
        Velocity = 10,
        Acceleration = 12,
        Mass = 13,
        Humidity = 33,
        DewPoint = 34,
        Illuminance = 35,
        Distance = 50,
        Time = 52,
        Count = 53,
        Ratio = 54,
        Offset = 65,
        Gain = 66,
        Limit = 67,
        Threshold = 68
    }

    public enum ToggleState
    {
        Off = 0,
        On = 1
    }

    public enum SwitchState
    {
        Disabled = 0,
        Enabled = 1
    }

    public enum ReportSeverity
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    /// <summary>
    /// Members are declared out of numeric order; Enum.GetValues returns them sorted by value,
    /// starting with StopSession (2). Zero, the default, has no member.
    /// </summary>
    public enum ServiceId
    {
        ReadDataById = 16,
        EcuReset = 6,
        ReadEcuId = 21,
        WriteDataById = 23,
        StartSession = 3,
        StopSession = 2
    }

    public enum InitState
    {
        Uninitialized = 0,
        Initializing = 1,
        Ready = 2,
        Failed = 3,
        Disposed = 4
    }

    /// <summary>
    /// Backed by byte rather than int, so every value takes a single byte.
    /// </summary>
    internal enum LinkMode : byte
    {
        Unlinked = 0,
        Direct = 1,
        Relayed = 2,
        Broadcast = 3
    }

    public enum AlarmKind
    {
        None = 0,
        Overheat = 1,
        Overvoltage = 2,
        Undervoltage = 3,
        Overcurrent = 4,
        Disconnect = 5,
        SensorFault = 6
    }

    public enum PriorityLevel
    {
        Low = 0,
        Normal = 1,
        High = 2,
        Critical = 3
    }
}
