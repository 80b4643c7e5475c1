/*
 * Plain UDP sockets: the factory makes simple or shared clients. Listen takes a port, a platform
 * cancellation token and an optional network interface, and received data is surfaced through the
 * DataReceived delegate property. Transmit sends bytes to an address and port.
 */
using System;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Threading.Tasks;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Sockets
{
    [ComVisible(true)]
    public interface IUdpClientFactory
    {
        IUdpClient CreateUdpSocket();
        ISharedUdpClient CreateSharedUdpSocket();
    }

    [ComVisible(true)]
    public interface IUdpClient : IDisposable
    {
        UdpDataReceived DataReceived { get; set; }

        void Listen(int port, CancellationToken cancellationToken, INetworkInterface interInterface = null);
        void Transmit(byte[] data, string address, int port);
    }
}
