/*
 * Creates TCP clients. Connect takes an address, port and timeout, and data is read and written
 * through separate streams; clients are IDisposable.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Sockets
{
    [ComVisible(true)]
    public interface ITcpClientFactory
    {
        ITcpClient CreateTcpSocket();
    }

    [ComVisible(true)]
    public interface ITcpClient : IDisposable
    {
        string EndPointAddress { get; }

        void Connect(string address, int port, int timeout);

        Stream ReadStream { get; }
        Stream WriteStream { get; }
    }
}
