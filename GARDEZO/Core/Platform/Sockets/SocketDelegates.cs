using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Sockets
{
    /// <summary>
    /// A datagram received by a UDP client, with the sender's address.
    /// </summary>
    public delegate void UdpDataReceived(IUdpClient client, byte[] data, string remoteAddress);

    /// <summary>
    /// A client connected to a TCP listener.
    /// </summary>
    public delegate void TcpConnectionReceived(ITcpListener listener, ITcpClient client);

    /// <summary>
    /// Creates TCP and UDP sockets.
    /// </summary>
    [ComVisible(true)]
    public interface ISocketFactory : ITcpClientFactory, IUdpClientFactory
    {
    }
}
