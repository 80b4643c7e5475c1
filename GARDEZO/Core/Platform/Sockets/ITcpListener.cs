/*
 * Listens for TCP connections on a port, optionally bound to an address, and surfaces them through
 * the ConnectionReceived delegate property.
 */
using System;
using System.Runtime.InteropServices;
namespace GARDEZO.Core.Platform.Sockets
{
    [ComVisible(true)]
    public interface ITcpListenerFactory
    {
        ITcpListener CreateTcpListener(int port, string address = null);
    }

    [ComVisible(true)]
    public interface ITcpListener : IDisposable
    {
        void Start();
        TcpConnectionReceived ConnectionReceived { get; set; }
    }
}
