using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;

namespace GARDEZO.Core.Communication.Discovery
{
    /// <summary>
    /// Represents a device discovered on a subnet.
    /// </summary>
    public class DiscoveredDevice
    {
        /// <summary>
        /// Name, address and hardware address are kept as plain strings with no format checks; any
        /// of them may be null.
        /// </summary>
        private string name;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private string ip;
        /// <summary>
        /// Gets or sets the ip.
        /// </summary>
        /// <value>
        /// The ip.
        /// </value>
        public string Ip
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        private string mac;
        /// <summary>
        /// Gets or sets the mac.
        /// </summary>
        /// <value>
        /// The mac.
        /// </value>
        public string Mac
        {
            get
            {
                return mac;
            }
            set
            {
                mac = value;
            }
        }
    }

    /// <summary>
    /// Represents a udpsocket with the relevant network interface
    /// </summary>
    public class UdpClientsWithInterface
    {
        /// <summary>
        /// Pairs a receiving socket with the interface it belongs to, so a reply can be traced back
        /// to the network it came in on.
        /// </summary>
        private IUdpClient receiver;
        /// <summary>
        /// Gets or sets the UDP socket receiver.
        /// </summary>
        /// <value>
        /// The UDP socket receiver.
        /// </value>
        public IUdpClient UdpSocketReceiver
        {
            get
            {
                return receiver;
            }
            set
            {
                receiver = value;
            }
        }

        /// <summary>
        /// Either member may be null until assigned; nothing here ties the socket to the interface
        /// it is stored with.
        /// </summary>
        private INetworkInterface networkInterface;
        /// <summary>
        /// Gets or sets the interface.
        /// </summary>
        /// <value>
        /// The interface.
        /// </value>
        public INetworkInterface Interface
        {
            get
            {
                return networkInterface;
            }
            set
            {
                networkInterface = value;
            }
        }
    }
}
