/*
 * Runs device discovery over UDP on every usable network interface. The constructor opens one
 * socket per interface and starts one named task per socket; each task attaches
 * UdpClientDataReceived and listens on the discovery port. Scan then multicasts a single request
 * packet from each socket. Each response is parsed, deduplicated by IP address and passed to the
 * callback given to the latest Scan. All listeners share one cancellation token, which Dispose
 * sets before closing the sockets and tasks.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Discovery;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    public class UdpDiscoveryProtocol : IDiscoveryProtocol
    {
        private const string UINAV2DiscoveryIp = "224.0.5.128";
        private const int UINAV2DiscoveryPort = 2362;

        private readonly IList<UdpClientsWithInterface> _udpClients;
        private DeviceFound _deviceFoundCallback;
        private bool _isDisposed;
        private CancellationToken _ct;
        private readonly IList<ITask> _listenerTasks = new List<ITask>();

        private readonly ILogger _logger;
        private readonly string _discoveryIp;
        private readonly ushort _port;
        /// <summary>
        /// Holds the IP addresses already reported in the current scan; it is cleared at the start
        /// of each Scan.
        /// </summary>
        private readonly List<string> _deviceFoundList = new List<string>();

        public UdpDiscoveryProtocol(IList<INetworkInterface> networkInterfaces,
             IUdpClientFactory udpClientFactory,
             ITaskFactory taskFactory,
             ICurrentTask currentTask,
             ILogger logger,
            string discoveryIp = UINAV2DiscoveryIp,
            ushort port = UINAV2DiscoveryPort)
        {
            _logger = logger;
            _discoveryIp = discoveryIp;
            _port = port;
            _udpClients = new List<UdpClientsWithInterface>();
            _ct = new CancellationToken();

            foreach (var networkInterface in networkInterfaces)
            {
                try
                {
                    // Unusable interfaces are skipped, and an interface whose socket cannot be
                    // created is logged and left out, so _udpClients may hold fewer entries than
                    // networkInterfaces.
                    if (!networkInterface.IsUsable) continue;

                    _udpClients.Add(new UdpClientsWithInterface
                    {
                        UdpSocketReceiver = udpClientFactory.CreateUdpSocket(),
                        Interface = networkInterface
                    });
                }
                catch
                {
                    _logger.ErrorWithFormat("Could not create UdpSocket for interface {0}",
                        networkInterface.IpAddress);
                }
            }

            for (var i = 0; i < _udpClients.Count; i++)
            {
                var task = taskFactory.Create(string.Format("Discovery({0})",
                    _udpClients[i].Interface.IpAddress));

                // The lambda needs its own copy because a for loop has one shared i, and the tasks
                // could otherwise read it after it has reached _udpClients.Count.
                var count = i;

                task.Run(_ => Listen(count));

                _listenerTasks.Add(task);
            }

            currentTask.Delay(100);
        }

        public void Scan(DeviceFound deviceFoundCallback)
        {
            lock (_deviceFoundList)
            {
                _deviceFoundList.Clear();
            }

            _deviceFoundCallback = deviceFoundCallback;

            var b = new DiscoveryRequestPacket
            {
                SessionId = new Guid(new byte[]
                { 137, 6, 18, 233, 177, 29, 78, 35, 188, 193, 67, 154, 236, 243, 53, 168 })
            };

            foreach (var client in _udpClients)
            {
                try
                {
                    // The handler is attached inside Listen on each listener task, so a socket
                    // whose task has not reached that point yet is skipped rather than sent from.
                    if (client.UdpSocketReceiver.DataReceived == null)
                    {
                        _logger.ErrorWithFormat("Device {0} has no registered data-received handler",
                            client.Interface.IpAddress);
                        continue;
                    }

                    // Every socket sends the same request bytes, and responses from any interface
                    // come back through UdpClientDataReceived.
                    client.UdpSocketReceiver.Transmit(b.RawBytes, _discoveryIp, _port);
                    _logger.DebugWithFormat("Started scanning for devices from interface {0}",
                        client.Interface.IpAddress);
                }
                catch (Exception ex)
                {
                    _logger.Error("UDP client could not be used to send to discovery address", ex);
                }
            }
        }

        public void Dispose()
        {
            // The flag is set first so that exceptions Listen gets from the sockets being closed
            // below are not logged as errors.
            _isDisposed = true;
            _ct.IsCancellationRequested = true;

            foreach (var client in _udpClients)
            {
                try
                {
                    _logger.DebugWithFormat("Shutting down interface {0} on port {1}",
                        client.Interface.IpAddress,
                        _port);
                    client.UdpSocketReceiver.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.Error("Could not shut down UDP client", ex);
                }
            }

            foreach (var listenerTask in _listenerTasks)
            {
                listenerTask.Dispose();
            }

            _deviceFoundCallback = null;
        }

        private void Listen(int i)
        {
            try
            {
                var client = _udpClients[i];
                _logger.DebugWithFormat("Start listening for devices on interface {0} on port {1}",
                    client.Interface.IpAddress,
                    _port);
                client.UdpSocketReceiver.DataReceived += UdpClientDataReceived;
                client.UdpSocketReceiver.Listen(_port, _ct, client.Interface);
            }
            catch (Exception ex)
            {
                if (!_isDisposed)
                {
                    _logger.ErrorWithFormat("Socket.Listen exception: {0}", ex.ToString());
                }
            }
        }

        private void UdpClientDataReceived(IUdpClient sender, byte[] data, string endpoint = null)
        {
            DiscoveredDevice discoveredDevice;

            try
            {
                // Any exception while reading the fields, including one from a malformed length
                // chain, drops the packet here instead of escaping to the socket.
                var deviceXml = new DiscoveryResponsePacket(data);
                discoveredDevice = new DiscoveredDevice
                {
                    Ip = deviceXml.Ip,
                    Name = deviceXml.DeviceName,
                    Mac = deviceXml.Mac
                };
            }
            catch (Exception ex)
            {
                _logger.Error("Ignoring malformed discovery response", ex);
                return;
            }

            // Only the first response from each IP per scan reaches the callback; repeats are
            // dropped until the next Scan clears the list.
            if (_deviceFoundList.Contains(discoveredDevice.Ip)) return;

            lock (_deviceFoundList)
            {
                _deviceFoundList.Add(discoveredDevice.Ip);
            }

            // The callback is null before the first Scan and after Dispose, so responses arriving
            // then are parsed and recorded but not reported.
            if (_deviceFoundCallback != null)
            {
                _deviceFoundCallback(discoveredDevice);
            }
        }
    }
}
