/*
 * Builds a discovery protocol from the network interfaces to scan and the UDP, task and logging
 * services it uses. The result is IDisposable, so the caller disposes it.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace GARDEZO.Core.Communication.Discovery
{
    public interface IDiscoveryProtocolFactory
    {
        IDiscoveryProtocol Create(IList<INetworkInterface> networkInterfaces, IUdpClientFactory udpClientFactory, ITaskFactory taskFactory, ICurrentTask currentTask, ILogger logger);
    }
}
