/*
 * A UDP client shared by several remote endpoints, each added by IP and port with its own
 * EndPointUdpDataReceived callback. HasEndpoints also returns the endpoint count through an out
 * parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Sockets
{
    [ComVisible(true)]
    public delegate void EndPointUdpDataReceived(ISharedUdpClient sender, byte[] data);

    [ComVisible(true)]
    public interface ISharedUdpClient : IUdpClient, IDisposable /* similar to a tcp listener */
    {
        void AddEndpoint(string endPointIp, int endPointPort, EndPointUdpDataReceived action);
        
        void RemoveEndpoint(string endPointIp, int endPointPort);
        
        bool HasEndpoints(out int count);

        bool IsInitialized();
    }
}
