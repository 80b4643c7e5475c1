using App.Configuration;
using NativeBridge;

namespace ServiceHandlers
{
    /// <summary>
    /// The drive the program works on. It opens drives through the device provider the program is
    /// set up with, and hands the handlers the connected drive under the names they know it by.
    /// </summary>
    public class ContainerSource
    {
        private readonly IDeviceProvider _provider;
        private readonly ILogger _logger;
        private DriveConnection _drive;

        public ContainerSource(IDeviceProvider provider, ILogger logger)
        {
            _provider = provider;
            _logger = logger;
        }

        /// <summary>The open device, or null when no drive is connected.</summary>
        public IDevice ActiveConnection
        {
            get { return _drive == null ? null : _drive.Device; }
        }

        public DriveConnection SafeProtocolReader { get { return _drive; } }

        public DriveConnection Connection { get { return _drive; } }

        public DriveConnection Drive { get { return _drive; } }

        public DriveConnection Container { get { return _drive; } }

        public DriveConnection Transfer { get { return _drive; } }

        public DriveConnection IndependentUnitServiceTool { get { return _drive; } }

        public DriveConnection DeviceInfo { get { return _drive; } }

        public DriveConnection LatestProject { get { return _drive; } }

        private OnlineStatus _onlineStatus;

        /// <summary>
        /// Null until RequestOnlineStatusUpdate has read a status; from then on, while the drive
        /// stays connected, each read answers the status the drive reports at that moment.
        /// </summary>
        public OnlineStatus CurrentOnlineStatus
        {
            get
            {
                if (_onlineStatus != null) RequestOnlineStatusUpdate();
                return _onlineStatus;
            }
        }

        /// <summary>Opens the drive on a serial port, e.g. "COM1".</summary>
        public bool Connect(string ip, int port, out ConnectResult result)
        {
            ResultCode code;
            return Open(_provider.FindDeviceByPort(ip, port, out code), code, out result);
        }

        /// <summary>Opens the drive at a network address.</summary>
        public bool Connect(string address, out ConnectResult result)
        {
            ResultCode code;
            return Open(_provider.FindDeviceByPort(address, out code), code, out result);
        }

        /// <summary>Opens the drive with a port number.</summary>
        public bool Connect(int port, int baudRate, out ConnectResult result)
        {
            ResultCode code;
            return Open(_provider.FindDeviceByPort(port, baudRate, out code), code, out result);
        }

        private bool Open(IDevice device, ResultCode code, out ConnectResult result)
        {
            Close();
            if (device == null)
            {
                result = code == ResultCode.SafetyNotSupported ? ConnectResult.NotSupportedBySafety : ConnectResult.NOTOK;
                _logger.Warn("No drive with safety support found ({0})", code);
                return false;
            }
            _drive = new DriveConnection(device);
            result = ConnectResult.OK;
            _logger.Info("Connected to drive {0}", device.DeviceName);
            return true;
        }

        public void Close()
        {
            if (_drive != null)
            {
                _provider.ReleaseDevice(_drive.Device);
                _drive = null;
            }
            _onlineStatus = null;
        }

        public void Disconnect()
        {
            Close();
        }

        /// <summary>Reads the connected drive's online status.</summary>
        public void RequestOnlineStatusUpdate()
        {
            var drive = _drive;
            _onlineStatus = drive == null ? null : new OnlineStatus
            {
                DriveOnline = drive.Device.IsOnline,
                AntriebsName = drive.Device.DeviceName,
                DeviceStatus = ToDriveStatus(drive.Device.RandomFlags)
            };
        }

        private static DriveStatus ToDriveStatus(StatusFlags flags)
        {
            if ((flags & StatusFlags.FaultsPresent) != 0) return DriveStatus.ActiveFault;
            if ((flags & StatusFlags.Alarm) != 0) return DriveStatus.ActiveAlarm;
            if ((flags & StatusFlags.SafeMode) != 0) return DriveStatus.MotorRunning;
            if ((flags & StatusFlags.NoFaults) != 0) return DriveStatus.Ready;
            return DriveStatus.NotReady;
        }
    }
}
