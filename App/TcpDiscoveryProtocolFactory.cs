using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Discovery;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Builds the direct-broadcast discovery: the same request and reply as the multicast
    /// discovery, sent to the broadcast address of the local networks; the devices it finds are
    /// then opened over HMI/TCP.
    /// </summary>
    public class TcpDiscoveryProtocolFactory : IDiscoveryProtocolFactory
    {
        private const string BroadcastIp = "255.255.255.255";

        public IDiscoveryProtocol Create(IList<INetworkInterface> networkInterfaces,
                                         IUdpClientFactory udpClientFactory,
                                         ITaskFactory taskFactory,
                                         ICurrentTask currentTask,
                                         ILogger logger)
        {
            return new UdpDiscoveryProtocol(networkInterfaces, udpClientFactory, taskFactory, currentTask, logger, BroadcastIp);
        }
    }
}
