/*
 * Creates UdpDiscoveryProtocol instances behind the IDiscoveryProtocolFactory interface, passing
 * the dependencies straight through.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Discovery;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    public class UdpDiscoveryProtocolFactory : IDiscoveryProtocolFactory
    {
        public IDiscoveryProtocol Create(IList<INetworkInterface> networkInterfaces,
                                         IUdpClientFactory udpClientFactory,
                                         ITaskFactory taskFactory, 
                                         ICurrentTask currentTask,
                                         ILogger logger)
        {
            // The discovery address and port are not passed, so each protocol uses the
            // constructor's default multicast group and port.
            return new UdpDiscoveryProtocol(networkInterfaces, udpClientFactory, taskFactory, currentTask, logger);
        }
    }
}
