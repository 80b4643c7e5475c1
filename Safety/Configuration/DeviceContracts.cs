using System;
using ConnectionStatus = App.Configuration.ResultCode;
using ILogWriter = NativeBridge.ILogger;

namespace Safety.Configuration
{
    /// <summary>
    /// A drive opened by a device provider of this part; the handlers reach it as the program's
    /// device (App.Configuration.IDevice).
    /// </summary>
    public interface DeviceHandle : App.Configuration.IDevice
    {
    }

    /// <summary>
    /// Opens drives by address, by network name or by CAN node; the program reaches it as its
    /// device provider (App.Configuration.IDeviceProvider).
    /// </summary>
    public interface IDeviceProvider : App.Configuration.IDeviceProvider
    {
        DeviceHandle OpenDevice(string ipAddress, int port, out ConnectionStatus status);

        DeviceHandle OpenDevice(string address, out ConnectionStatus status);

        DeviceHandle OpenDevice(int nodeAddress, int port, out ConnectionStatus status);

        void ReleaseDevice(DeviceHandle handle);
    }

    /// <summary>
    /// Base of the sessions that hold one open device.
    /// </summary>
    public abstract class DeviceSessionBase
    {
    }

    /// <summary>
    /// The media a drive can be discovered on.
    /// </summary>
    public enum MediaKind
    {
        Ethernet,
        Can,
        Usb,
        Simulation
    }

    /// <summary>
    /// State of the drive's safety board.
    /// </summary>
    public enum VseBoardState
    {
        Undefined,
        Operational,
        OperationalFail,
        FailSafe,
        FailSafeFail
    }

    /// <summary>
    /// Writes each container sent to or read from a drive to the log, as hex, under the name of
    /// the step.
    /// </summary>
    public class ContainerTrace
    {
        private readonly ILogWriter logger;

        public ContainerTrace(ILogWriter logWriter)
        {
            logger = logWriter;
        }

        public void ContainerLog(string step, byte[] container)
        {
            logger.Debug("{0}: {1}", step, container == null ? "null" : BitConverter.ToString(container));
        }
    }

    /// <summary>
    /// One entry of the drive's device information, as it is stored with a project.
    /// </summary>
    public class GardezoDeviceInfo
    {
        public GardezoDeviceInfo()
        {
        }

        public GardezoDeviceInfo(GARDEZO.Core.Device.Identification.IDeviceInfo info)
        {
            Type = info.Type;
            Value = info.Value;
        }

        public GARDEZO.Core.Device.Identification.DeviceInfoType Type { get; set; }

        public string Value { get; set; }
    }
}

namespace Utils
{
    using ILogWriter = NativeBridge.ILogger;

    /// <summary>
    /// The log calls of the drive controller, on the program's logger.
    /// </summary>
    public static class LogWriterExtensions
    {
        public static void LogDebugWrite(this ILogWriter logger, string format, params object[] args)
        {
            logger.LogDebug(format, args);
        }

        public static void LogTraceWrite(this ILogWriter logger, string format, params object[] args)
        {
            logger.Trace(format, args);
        }

        public static void Write(this ILogWriter logger, string message)
        {
            logger.Info(message);
        }

        public static void WriteWarning(this ILogWriter logger, string message)
        {
            logger.Warning(message);
        }
    }
}
