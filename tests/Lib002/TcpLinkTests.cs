using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using App;
using GARDEZO.Core.Communication.Media;
using Xunit;

namespace Tests
{
    public class TcpLinkTests
    {
        private static TcpDataLink Link(int port)
        {
            var tasks = new TaskFactory();
            var current = new CurrentThreadTask();
            return new TcpDataLink(new ConnectionSettings("127.0.0.1", port, 2000), new SocketFactory(current, tasks),
                tasks, current, new NullLogger());
        }

        [Fact]
        public void LinkConnectsToAListenerAndCarriesBytesBothWays()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new BlockingCollection<byte[]>();
            using (TcpDataLink link = Link(((IPEndPoint)listener.LocalEndpoint).Port))
            {
                link.DataReceived += (channel, data) => received.Add(data);
                link.Connect();
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    NetworkStream stream = peer.GetStream();
                    stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                    byte[] data;
                    Assert.True(received.TryTake(out data, 2000));
                    Assert.Equal(new byte[] { 1, 2, 3 }, data);
                    Assert.Equal(DataLinkState.Connected, link.State);

                    link.Transmit(new byte[] { 9, 8 });
                    var buffer = new byte[2];
                    stream.ReadTimeout = 2000;
                    Assert.Equal(2, stream.Read(buffer, 0, 2));
                    Assert.Equal(new byte[] { 9, 8 }, buffer);
                }
            }
            listener.Stop();
        }
    }
}
