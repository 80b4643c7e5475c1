using System.Collections.Generic;
using App;
using GARDEZO.API;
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
            var connector = new APIDeviceConnector();
            try
            {
#pragma warning disable 618
                connector.Init(null, null, new LoopbackPlatform());
#pragma warning restore 618

                IList<IDiscoveryResult> found = connector.Discover(1500, MediaType.Ethernet);

                Assert.NotNull(found);
                Assert.Empty(found);
            }
            finally
            {
                connector.Dispose();
            }
        }
    }
}
