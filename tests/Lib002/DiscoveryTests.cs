using System.Collections.Generic;
using App;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Platform.NetworkInformation;
using Xunit;

namespace Tests
{
    public class DiscoveryTests
    {
        private class Loopback : INetworkInterface
        {
            public string Name => "lo";

            public string IpAddress => "127.0.0.1";

            public bool IsUsable => true;

            public bool IsUp => true;
        }

        private class LoopbackPlatform : DefaultPlatform
        {
            public override IList<INetworkInterface> NetworkInterfaces => new List<INetworkInterface> { new Loopback() };
        }

        [Fact]
        public void DiscoveryOnTheLoopbackNetworkFindsNoDrive()
        {
            var logger = new NullLogger();
            var discoverer = new DeviceDiscoverer(new LoopbackPlatform(), null, new TcpDiscoveryProtocolFactory(),
                new UdpDiscoveryProtocolFactory(), logger, new DefaultCanProvider(), logger, false);

            IList<IDiscoveryResult> found = discoverer.FindDevices(1500, MediaType.Ethernet);

            Assert.Empty(found);
        }
    }
}
