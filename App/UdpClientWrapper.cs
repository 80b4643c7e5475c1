/*
 * Shares one UDP socket among several remote endpoints. Listen binds the socket and loops on
 * blocking receives, handing each datagram first to the general DataReceived callback and then to
 * any handler registered for the sender's exact address and port. Handlers are keyed by
 * IPEndPoint.ToString, so registration, removal and lookup all use the same text form. Transmit
 * uses the socket that Listen creates and does nothing before that. The endpoint table has its own
 * lock so handlers can be changed while the loop runs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    internal class UdpClientWrapper : ISharedUdpClient
    {
        private UdpClient udpClient;
        private UdpDataReceived dataReceived;
        private readonly object endpointsLock = new object();
        private object sendLock = new object();
        private readonly Dictionary<string, EndPointUdpDataReceived> endpointHandlers = new Dictionary<string, EndPointUdpDataReceived>();

        public UdpClientWrapper()
        {
        }

        /// <summary>
        /// Blocks the calling thread until cancellation is requested. The token is checked only
        /// between receives, so cancelling alone does not wake a blocked Receive. Closing the
        /// socket through Dispose makes Receive throw, and the catch then lets the loop end because
        /// cancellation is set. Any failure without cancellation is rethrown.
        /// </summary>
        public void Listen(int port, CancellationToken cancellationToken, INetworkInterface interInterface = null)
        {
            if (interInterface != null)
            {
                if (!interInterface.IsUsable)
                {
                    throw new InvalidOperationException(EncodedStrings.DecodeString(73829));
                }
            }
            var address = interInterface != null ? IPAddress.Parse(interInterface.IpAddress) : IPAddress.Any;
            udpClient = new UdpClient
            {
                ExclusiveAddressUse = false
            };
            // ReuseAddress together with ExclusiveAddressUse false lets other sockets bind the
            // same port. These options must be set before Bind.
            udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udpClient.Client.Bind(new IPEndPoint(address, port));
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var remoteEp = new IPEndPoint(IPAddress.Any, 0);
                    var data = udpClient.Receive(ref remoteEp);
                    if (DataReceived != null)
                    {
                        DataReceived(this, data, remoteEp?.Address.ToString());
                    }
                    EndPointUdpDataReceived local;
                    lock (endpointsLock)
                    {
                        // A sender with no registered handler skips straight to the next receive,
                        // although DataReceived has already seen its datagram.
                        if (!endpointHandlers.TryGetValue(remoteEp.ToString(), out local))
                        {
                            continue;
                        }
                    }
                    // AddEndpoint can store a null handler, so the value is checked after the
                    // lookup.
                    if (local != null)
                    {
                        local(this, data);
                    }
                }
                catch
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        throw;
                    }
                }
            }
        }

        public void AddEndpoint(string endPointIp, int endPointPort, EndPointUdpDataReceived action)
        {
            var point = new IPEndPoint(IPAddress.Parse(endPointIp), endPointPort);
            lock (endpointsLock)
            {
                // Assigning through the indexer replaces an existing handler for the same endpoint
                // instead of throwing.
                endpointHandlers[point.ToString()] = action;
            }
        }

        public void RemoveEndpoint(string endPointIp, int endPointPort)
        {
            var serverEndPoint = new IPEndPoint(IPAddress.Parse(endPointIp), endPointPort);
            lock (endpointsLock)
            {
                endpointHandlers.Remove(serverEndPoint.ToString());
            }
        }

        public bool HasEndpoints(out int count)
        {
            lock (endpointsLock)
            {
                // The count is always reported through the out parameter, even when it is zero.
                var num = count = endpointHandlers.Count;
                return num > 0;
            }
        }

        public void Transmit(byte[] data, string endPointIp, int endPointPort)
        {
            var point = new IPEndPoint(IPAddress.Parse(endPointIp), endPointPort);
            lock (sendLock)
            {
                // A local copy is taken so a concurrent Dispose that nulls the field cannot cause
                // a null dereference between the check and Send.
                var client = udpClient;
                if (client == null)
                {
                    return;
                }
                client.Send(data, data.Length, point);
            }
        }

        public UdpDataReceived DataReceived
        {
            get { return dataReceived; }
            set { dataReceived = value; }
        }

        public bool IsInitialized()
        {
            return udpClient != null;
        }

        public void Dispose()
        {
            var client = udpClient;
            client?.Close();
            udpClient = null;
        }
    }
}
