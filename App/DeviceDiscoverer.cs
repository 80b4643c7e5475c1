/*
 * Searches for devices over serial ports, Ethernet and CAN within one time budget and returns what
 * it found as a list of discovery results. FindDevices holds a lock for the whole search and
 * resets the shared stopwatch, timeout, running flag, task list and result list. It then starts
 * serial protocol detectors and two Ethernet discovery scans, whose callbacks start one platform
 * task per port or device. CAN adapters are queried directly on the calling thread, and the call
 * then waits out whatever budget is left. Afterwards it clears the running flag, disposes the
 * detectors, tasks and protocols, and returns a copy of the results. Each task connects through
 * the drive factory, reads a serial number, appends a result under a lock on the result list and
 * hands the drive back with AttachDevice.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO.Ports;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Communication.Discovery;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Variable;

using GARDEZO.Core.Transport.HMI.CAN;
using System.Linq;

namespace App
{
    /// <summary>
    /// The standard identification controller implementation
    /// </summary>
    public class DeviceDiscoverer : IDeviceFinder
    {
        /// <summary>
        /// The platform supplies the network interfaces, sockets, task factory and current task
        /// that the discovery protocols and per-device tasks use.
        /// </summary>
        private readonly IPlatform _platform;
        /// <summary>
        /// The drive factory opens connections for every medium, lists CAN adapters and takes each
        /// connected drive back through AttachDevice.
        /// </summary>
        private readonly IDriveFactory _driveProviderService;
        private readonly IDiscoveryProtocolFactory _discoveryProtocolFactory;
        /// <summary>
        /// This second factory builds the protocol whose scan reports devices to
        /// DeviceFoundByAnnounceAndRouted, while the first one's scan reports to
        /// DeviceFoundByDirectBroadcast.
        /// </summary>
        private readonly IDiscoveryProtocolFactory _ledDiscoveryProtocolFactory;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ICanDeviceProvider _canDeviceProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// The constructor stores this flag, and FindDevices passes it to the logger factory when
        /// it creates each serial port's sub-logger.
        /// </summary>
        private readonly bool _showHiddenPorts;

        /// <summary>
        /// Every detected serial port is opened at this fixed rate.
        /// </summary>
        private const int SerialBaudRate = 9600;

        /// <summary>
        /// This field is volatile because the callback tasks read it on their own threads while
        /// FindDevices writes it at the start of each search.
        /// </summary>
        private volatile int _identificationTimeout;
        /// <summary>
        /// The flag is true only while a FindDevices call is running. Every callback checks it
        /// first, so a device reported after the search has ended starts no new task.
        /// </summary>
        private volatile bool _identificationRunning = false;
        /// <summary>
        /// This lock serializes whole FindDevices calls, so two searches never reset or share the
        /// lists and stopwatch at the same time.
        /// </summary>
        private readonly object objectLock = new object();
        /// <summary>
        /// These are the tasks started by the callbacks. FindDevices disposes all of them in its
        /// finally block, and the callbacks lock the list itself when adding, because they run off
        /// the calling thread.
        /// </summary>
        private readonly List<ITask> tasks = new List<ITask>();
        /// <summary>
        /// Results from the calling thread and from concurrent tasks are collected here. Every add
        /// is done under a lock on the list itself.
        /// </summary>
        private readonly List<IDiscoveryResult> discoveryResultList = new List<IDiscoveryResult>();
        /// <summary>
        /// One stopwatch measures the whole search. FindDevices and all tasks subtract its elapsed
        /// time from _identificationTimeout to get the budget that is left.
        /// </summary>
        readonly Stopwatch _stopwatch = new Stopwatch();

        /// <summary>
        /// The constructor only stores its dependencies. Nothing is opened until FindDevices runs.
        /// </summary>
        public DeviceDiscoverer(IPlatform platform, IDriveFactory driveProviderService, IDiscoveryProtocolFactory discoveryProtocolFactory,
            IDiscoveryProtocolFactory ledDiscoveryProtocolFactory, ILoggerFactory loggerFactory, ICanDeviceProvider canDeviceProvider,
            ILogger logger, bool showHiddenPorts)
        {
            _platform = platform;
            _driveProviderService = driveProviderService;
            _discoveryProtocolFactory = discoveryProtocolFactory;
            _ledDiscoveryProtocolFactory = ledDiscoveryProtocolFactory;
            _loggerFactory = loggerFactory;
            _canDeviceProvider = canDeviceProvider;
            _logger = logger;
            _showHiddenPorts = showHiddenPorts;
        }

        /// <summary>
        /// With a timeout of 0, CAN gets a 0 ms budget, there is no final wait, and each task
        /// computes 0 ms remaining, so only work that finishes during setup is likely to produce
        /// results.
        /// </summary>
        public IList<IDiscoveryResult> FindDevicesByMedia(params MediaType[] mediaTypes)
        {
            return this.FindDevices(0, mediaTypes);
        }

        /// <summary>
        /// The timeout is the total budget in milliseconds for all media together. Media not listed
        /// in mediaTypes are skipped, and an empty array returns an empty list after cleanup.
        /// </summary>
        public IList<IDiscoveryResult> FindDevices(int timeoutMs = 0, params MediaType[] mediaTypes)
        {
            lock (objectLock)
            {
                // The flag is set before any scan starts, so the callbacks accept devices reported
                // during this call.
                _identificationRunning = true;
                _stopwatch.Reset();
                _stopwatch.Start();
                _identificationTimeout = timeoutMs;
                // Tasks and results from the previous call are discarded here. The returned list
                // is a separate copy, so callers are not affected.
                tasks.Clear();
                discoveryResultList.Clear();

                // Detectors are kept in this list so the finally block can unsubscribe and dispose
                // each one, even when starting it failed.
                List<ProtocolDetector2> serialPortList = new List<ProtocolDetector2>();

                List<MediaType> mediaTypesList = new List<MediaType>(mediaTypes);

#pragma warning disable 168
                IDiscoveryProtocol discoveryProtocol = null;
                IDiscoveryProtocol ledDiscoveryProtocol = null;
#pragma warning restore 168

                int elapsedIdentificationTimeMs = 0;

                try
                {
                    // SERIAL
                    if (mediaTypesList.Contains(MediaType.Serial))
                    {
#pragma warning disable 168, 219
                        // A detector is built for every port name the system reports, each with
                        // its own sub-logger named after its data link.
                        foreach (string portName in SerialPort.GetPortNames())
                        {
                            SerialPortSettings2 dataLink = new SerialPortSettings2(portName, SerialBaudRate);
                            ILogger subLogger = _loggerFactory.Create(dataLink.Name, _showHiddenPorts);
                            SerialLink protocol = new SerialLink(dataLink, subLogger);
                            serialPortList.Add(new ProtocolDetector2(protocol, portName, _logger));
                        }

                        foreach (ProtocolDetector2 serial in serialPortList)
                        {
                            try
                            {
                                // Detectors are subscribed before Start, so an outcome reported
                                // during Start still reaches the handler.
                                serial.ProtocolDetected += SerialOnFcFrameDataReceived;
                                serial.Start();
                            }
                            catch (Exception ex)
                            {
                                // A port that throws UnauthorizedAccessException is still
                                // reported, with MediaInUse set, so the caller learns that it
                                // exists. Other failures are only logged.
                                if (ex is UnauthorizedAccessException)
                                {
                                    lock (discoveryResultList)
                                    {
                                        discoveryResultList.Add(new DiscoveryResult
                                        {
                                            MediaInUse = true,
                                            MediaType = MediaType.Serial,
                                            ConnectionString = serial.Name
                                        });
                                    }
                                }

                                _logger.Error(string.Format("Serial port {0} has not been activated, ex {1}", serial.Name, ex.Message), ex);
                            }
                        }
                    }

                    // ETHERNET
                    if (mediaTypesList.Contains(MediaType.Ethernet))
                    {
                        List<UdpClientsWithInterface> udpAnnounceEthernetSockets = new List<UdpClientsWithInterface>();
                        List<UdpClientsWithInterface> udpAnnounceSockets = new List<UdpClientsWithInterface>();

                        foreach (INetworkInterface networkInterface in _platform.NetworkInterfaces)
                        {
                            try
                            {
                                if (networkInterface.IsUsable)
                                {
                                    udpAnnounceEthernetSockets.Add(new UdpClientsWithInterface()
                                    {
                                        UdpSocketReceiver = _platform.Sockets.CreateUdpSocket(),
                                    Interface = networkInterface
                                    });

                                    udpAnnounceSockets.Add(new UdpClientsWithInterface()
                                    {
                                        UdpSocketReceiver = _platform.Sockets.CreateUdpSocket(),
                                        Interface = networkInterface
                                    });
                                }
                            }
                            catch
                            {
                                _logger.ErrorWithFormat("Network interface {0} has not been activated", networkInterface.IpAddress);
                            }
                        }

                        // Both protocols are built from the same platform services. Each scan
                        // below is started in its own try block, so a failure in one does not stop
                        // the other.
                        discoveryProtocol = _discoveryProtocolFactory.Create(_platform.NetworkInterfaces, _platform.Sockets, _platform.Tasks, _platform.CurrentTask, _logger);
                        ledDiscoveryProtocol = _ledDiscoveryProtocolFactory.Create(_platform.NetworkInterfaces, _platform.Sockets, _platform.Tasks, _platform.CurrentTask, _logger);

                        try
                        {
                            discoveryProtocol.Scan(DeviceFoundByDirectBroadcast);
                        }
                        catch (Exception e)
                        {
                            _logger.Error("Direct broadcast discovery has not been started", e);
                        }

                        try
                        {
                            ledDiscoveryProtocol.Scan(DeviceFoundByAnnounceAndRouted);
                        }
                        catch (Exception e)
                        {
                            _logger.Error("Announce discovery has not been activated", e);
                        }
                    }

                    // CAN
                    if (mediaTypesList.Contains(MediaType.CAN))
                    {
                        // Only the first adapter in the list is used for the scan and for every
                        // connection. A null or empty list skips CAN.
                        IList<ICanAdapter> _canAdapterList = _driveProviderService.GetCanAdapters();
                        if (_canAdapterList != null)
                        {
                            if (_canAdapterList.Count > 0)
                            {
                                // CAN scanning gets only the time left after serial and Ethernet
                                // startup; 0 if the budget is already spent.
                                elapsedIdentificationTimeMs = Math.Max(0, timeoutMs - (int)_stopwatch.ElapsedMilliseconds);

                                // The active-device query runs synchronously on this thread, so it
                                // uses up part of the budget that remains for the final wait.
                                IList<int> activeCanIds = _canDeviceProvider.GetActiveDevices(_canAdapterList[0], elapsedIdentificationTimeMs, _logger);
                                if (activeCanIds != null)
                                {
                                    if (activeCanIds.Count > 0)
                                    {
                                        Dictionary<int, IDrive> drives = new Dictionary<int, IDrive>();
                                        // Each reported CAN id is connected one at a time and
                                        // stored by id. The number 0x32 is passed to
                                        // ConnectToDevice unchanged.
                                        for (int i = 0; i < activeCanIds.Count; i++)
                                        {
                                            IDrive drive = null;
                                            try
                                            {
                                                drive = _driveProviderService.ConnectToDevice(_canAdapterList[0], activeCanIds[i], 0x32, null);
                                                drives.Add(activeCanIds[i], drive);
                                            }
                                            catch (Exception ex)
                                            {
                                                _logger.Error(string.Format("Device identification IP:{0} Message:{1}", activeCanIds[i].ToString(), ex.Message), ex);

                                                // The drive is non-null here only if ConnectToDevice
                                                // succeeded and the Add failed. For example, a
                                                // duplicate id in activeCanIds makes Dictionary.Add
                                                // throw, and the already-connected drive is then
                                                // handed back.
                                                if (drive != null)
                                                {
                                                    _driveProviderService.AttachDevice(drive);
                                                }
                                            }
                                        }
                                        // Reading identity information also attaches every drive
                                        // in the dictionary. After this call none of them is held
                                        // by this class.
                                        IEnumerable<IDiscoveryResult> _canIdentityInfoList = GetCanIdentityInfoList(drives, _driveProviderService);
                                        lock (discoveryResultList)
                                        {
                                            discoveryResultList.AddRange(_canIdentityInfoList);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // This is the time still owed to background tasks and callbacks. For example,
                    // a 5000 ms timeout with 1200 ms elapsed waits 3800 ms, and a budget that is
                    // already spent gives 0, so there is no wait.
                    elapsedIdentificationTimeMs = timeoutMs - (int)_stopwatch.ElapsedMilliseconds;
                    if (elapsedIdentificationTimeMs < 0)
                        elapsedIdentificationTimeMs = 0;

                    if (elapsedIdentificationTimeMs > 0)
                        _platform.CurrentTask.Delay(elapsedIdentificationTimeMs);
                }
                catch (Exception ex)
                {
                    _logger.Error("Timeout exception for Identification", ex);
                }
                finally
                {
                    // The flag is cleared before anything is disposed, so callbacks that arrive
                    // during cleanup return at once instead of adding new tasks.
                    _identificationRunning = false;

                    // Detectors are unsubscribed before they are disposed, so a late detection
                    // cannot call the handler on a disposed detector.
                    foreach (ProtocolDetector2 com in serialPortList)
                    {
                        com.ProtocolDetected -= SerialOnFcFrameDataReceived;
                        com.Dispose();
                    }

                    foreach (var task in tasks)
                        task.Dispose();

                    if (discoveryProtocol != null)
                        discoveryProtocol.Dispose();

                    if (ledDiscoveryProtocol != null)
                        ledDiscoveryProtocol.Dispose();

                    _stopwatch.Stop();
                }

                // A copy is returned so the caller's list is not cleared by the next FindDevices
                // call.
                return new List<IDiscoveryResult>(discoveryResultList);
            }
        }

        /// <summary>
        /// Builds one CAN result per connected drive, with the CAN id as the connection string and
        /// the serial number as both name and serial. A drive whose info read throws is logged and
        /// left out.
        /// </summary>
        IEnumerable<IDiscoveryResult> GetCanIdentityInfoList(Dictionary<int, IDrive> dicDrives, IDriveFactory driveProviderService)
        {
            List<IDiscoveryResult> _resultList = new List<IDiscoveryResult>();
            foreach (var item in dicDrives)
            {
                try
                {
                    string serialNumber = item.Value.DeviceInfo.GetInfo(DeviceInfoType.DriveSerialNumber);
                    _resultList.Add(new DiscoveryResult()
                    {
                        MediaInUse = false,
                        MediaType = MediaType.CAN,
                        SerialNumber = serialNumber,
                        DeviceType = item.Value.Connection.DeviceType,
                        Name = serialNumber,
                        ConnectionString = item.Key.ToString()
                    });
                }
                catch (Exception ex)
                {
                    _logger.Error(string.Format("Can device : {0} has not been activated, ex {1}", item.Key.ToString(), ex.Message), ex);
                }
                finally
                {
                    // The finally block attaches every drive, whether or not its result was built.
                    driveProviderService.AttachDevice(item.Value);
                }
            }
            return _resultList;
        }

        /// <summary>
        /// This handler serves the announce-and-routed scan. It probes each reported IP over
        /// FcOverTcp on its own platform task and records the device as an Ethernet VLT.
        /// </summary>
        void DeviceFoundByAnnounceAndRouted(DiscoveredDevice discoveredDevice)
        {
            if (!_identificationRunning)
            {
                return;
            }
            _logger.DebugWithFormat("Device found by announce and route IP:{0}", discoveredDevice.Ip);

            // Each task is named after the device's IP and added to the tracked list before it
            // runs, so FindDevices can dispose it.
            ITask task = _platform.Tasks.Create(discoveredDevice.Ip);

            lock (tasks)
            {
                tasks.Add(task);
            }

            task.Run(delegate(CancellationToken cancel)
            {
                IDrive drive = null;
                try
                {
                    // The shared stopwatch and timeout are volatile or per-call state of
                    // FindDevices, so the budget left here is whatever remains of the overall
                    // scan, 0 if it is already spent.
                    int remainingIdentificationTimeMs = Math.Max(0, _identificationTimeout - (int)_stopwatch.ElapsedMilliseconds);

                    try
                    {
                        _logger.DebugWithFormat("Try connection to device IP:{0} with timeout {1}", discoveredDevice.Ip, remainingIdentificationTimeMs);

                        // The first argument is the remaining budget in milliseconds. The other
                        // values are passed unchanged and are shared by all the connection kinds
                        // in this class.
                        ProtocolSettings _fcOverTCPProtocolSettings = new ProtocolSettings((uint)remainingIdentificationTimeMs, 4000, 200, 5, 1, 10, 512, 512, 32, 50);
                        drive = _driveProviderService.ConnectToDevice(discoveredDevice.Ip, ConnectionKind.FcOverTcp, 0, 0, 0, null, false, _fcOverTCPProtocolSettings, 0);
                    }
                    catch (Exception)
                    {
                        // A failed connection is fatal only when the budget is spent. Otherwise
                        // the code goes on with a null drive, and the device is still recorded,
                        // without a serial number.
                        remainingIdentificationTimeMs = _identificationTimeout - (int)_stopwatch.ElapsedMilliseconds;

                        if (remainingIdentificationTimeMs <= 0)
                            throw;
                    }

                    string serialNumber = null;
                    // The serial number is read from variable 1551 through the variable service.
                    // If the read fails or no drive was connected, SerialNumber stays null.
                    if (drive != null)
                    {
                        IServiceReturn<IVariableValue> serialNumberValue = ((IVariableValueService)drive.VariableService).GetVariableValue(drive.ReferenceFactory.CreateFcReference(1551, 0, 0, 0), 9, null);
                        if (serialNumberValue.Ok)
                        {
                            serialNumber = serialNumberValue.Value.ValueAsString;
                        }
                    }

                    // DeviceType is always VLT here, whatever device answered the probe.
                    DiscoveryResult discoveryResult = new DiscoveryResult
                    {
                        Name = discoveredDevice.Name,
                        ConnectionString = discoveredDevice.Ip,
                        DataLinkIdentification = discoveredDevice.Mac,
                        SerialNumber = serialNumber,
                        MediaType = MediaType.Ethernet,
                        DeviceType = DeviceType.VLT
                    };

                    // lock discoveryResultList
                    lock (discoveryResultList)
                    {
                        discoveryResultList.Add(discoveryResult);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format("Device identification IP:{0} Message:{1}", discoveredDevice.Ip, e.Message), e);
                }
                finally
                {
                    if(drive != null)
                        _driveProviderService.AttachDevice(drive);
                }
            });
        }

        /// <summary>
        /// This handler serves the direct-broadcast scan. It tries HMI over TCP with a third of the
        /// remaining budget, then HMI over UDP with what is left, and records the drive's own
        /// device type.
        /// </summary>
        void DeviceFoundByDirectBroadcast(DiscoveredDevice discoveredDevice)
        {
            if (!_identificationRunning)
            {
                return;
            }
            _logger.DebugWithFormat("Device found by direct broadcast IP:{0}", discoveredDevice.Ip);

            ITask task = _platform.Tasks.Create(discoveredDevice.Ip);

            lock (tasks)
            {
                tasks.Add(task);
            }

            task.Run(delegate(CancellationToken cancel)
            {
                IDrive drive = null;
                try
                {
                    int remainingIdentificationTimeMs = Math.Max(0, _identificationTimeout - (int)_stopwatch.ElapsedMilliseconds);

                    try
                    {
                        // The TCP attempt gets a third of the budget so UDP still has time. For
                        // example, 3000 ms remaining gives TCP 1000 ms, and if TCP fails after
                        // 1000 ms, UDP gets the recomputed 2000 ms.
                        int halfLinkTimeout = remainingIdentificationTimeMs / 3;

                        _logger.DebugWithFormat("Try hmi over tcp connection to device IP:{0} with timeout {1}", discoveredDevice.Ip, halfLinkTimeout);

                        ProtocolSettings _hmiOverTCPProtocolSettings = new ProtocolSettings((uint)halfLinkTimeout, 4000, 200, 5, 1, 10, 512, 512, 32, 50);
                        drive = _driveProviderService.ConnectToDevice(discoveredDevice.Ip, ConnectionKind.HmiOverTcp, 0, 0, 0, null, false, _hmiOverTCPProtocolSettings, 0);
                    }
                    catch (Exception ex)
                    {
                        _logger.WarningWithFormat("Device identification hmi over tcp error IP:{0} Message:{1}", discoveredDevice.Ip, ex);
                        remainingIdentificationTimeMs = _identificationTimeout - (int)_stopwatch.ElapsedMilliseconds;

                        if (remainingIdentificationTimeMs <= 0)
                            throw;
                    }

                    // UDP is tried only if TCP produced no drive. If the TCP attempt threw, the
                    // budget was recomputed above and is positive here. If TCP returned null
                    // without throwing, the first computed value is used.
                    if (drive == null)
                    {
                        _logger.DebugWithFormat("Try hmi over udp connection to device IP:{0} with timeout {1}", discoveredDevice.Ip, remainingIdentificationTimeMs);
                        // HMI over udp
                        ProtocolSettings _hmiOverUDPProtocolSettings = new ProtocolSettings((uint)remainingIdentificationTimeMs, 4000, 200, 5, 1, 10, 512, 512, 32, 50);
                        drive = _driveProviderService.ConnectToDevice(discoveredDevice.Ip, ConnectionKind.HmiOverUdp, 0, 0, 9600, null, false, _hmiOverUDPProtocolSettings, 0);
                    }

                    // If the UDP connect throws, the outer catch logs it and no result is added
                    // for this IP.
                    string serialNumber = drive.DeviceInfo.GetInfo(DeviceInfoType.DriveSerialNumber);
                    // V100 devices are named by their DriveName info, and every other device type
                    // by its serial number.
                    DiscoveryResult discoveryResult = new DiscoveryResult
                    {
                        Name = drive.Connection.DeviceType == DeviceType.V100 ?
                                                            drive.DeviceInfo.GetInfo(DeviceInfoType.DriveName) :
                                                            serialNumber,
                        SerialNumber = serialNumber,
                        ConnectionString = discoveredDevice.Ip,
                        MediaType = MediaType.Ethernet,
                        DataLinkIdentification = discoveredDevice.Mac,
                        DeviceType = drive.Connection.DeviceType
                    };

                    // lock discoveryResultList
                    lock (discoveryResultList)
                    {
                        discoveryResultList.Add(discoveryResult);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format("Device identification IP:{0} Message:{1}", discoveredDevice.Ip, e.Message), e);
                }
                finally
                {
                    if (drive != null)
                        _driveProviderService.AttachDevice(drive);
                }
            });
        }

        /// <summary>
        /// This handler is raised by a serial detector and identifies the drive on that port over
        /// HMI over serial, using the detector's own data link.
        /// </summary>
        void SerialOnFcFrameDataReceived(string portName, IDataLink dataLink, ReadOutcome serialScanForDriveResult)
        {
            if (!_identificationRunning)
            {
                return;
            }
            if (serialScanForDriveResult != ReadOutcome.Failed)
            {
                return;
            }

            _logger.DebugWithFormat("Serial port {0} starting identification", portName);

            // The task is named after the port.
            ITask task = _platform.Tasks.Create(portName);

            // Unlike the network handlers, the task is added to the tracked list only after Run
            // has been called, and the drive is attached only on success, so a failure after
            // ConnectToDevice does not attach it.
            task.Run(delegate(CancellationToken cancel)
            {
                try
                {
                    int remainingIdentificationTimeMs = Math.Max(0, _identificationTimeout - (int)_stopwatch.ElapsedMilliseconds);

                    _logger.DebugWithFormat("Serial port {0} try hmi over serial connection with timeout {1}", portName, remainingIdentificationTimeMs);

                    ProtocolSettings _hmiOverSerialProtocolSettings = new ProtocolSettings((uint)remainingIdentificationTimeMs, 4000, 200, 5, 1, 10, 512, 512, 32, 50);
                    // The whole remaining budget goes to this single connection attempt.
                    IDrive drive = _driveProviderService.ConnectToDevice(dataLink, ConnectionKind.HmiOverSerial, _hmiOverSerialProtocolSettings, 0);

                    string serialNumber = drive.DeviceInfo.GetInfo(DeviceInfoType.DriveSerialNumber);

                    DiscoveryResult discoveryResult = new DiscoveryResult
                    {
                        Name = drive.Connection.DeviceType == DeviceType.V100 ?
                                   drive.DeviceInfo.GetInfo(DeviceInfoType.DriveName) :
                                   serialNumber,
                        SerialNumber = serialNumber,
                        ConnectionString = portName,
                        MediaType = MediaType.Serial,
                        DeviceType = drive.Connection.DeviceType
                    };

                    // lock discoveryResultList
                    lock (discoveryResultList)
                    {
                        discoveryResultList.Add(discoveryResult);
                    }

                    // The drive is attached only after its result has been added. An exception
                    // before this point is logged and nothing is recorded.
                    _driveProviderService.AttachDevice(drive);
                }
                catch (Exception e)
                {
                    _logger.Error(string.Format("Serial port {0} identification error", portName), e);
                }
            });

            lock (tasks)
            {
                tasks.Add(task);
            }
        }
    }
}
