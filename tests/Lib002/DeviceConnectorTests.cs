using System;
using System.Net;
using System.Net.Sockets;
using App;
using GARDEZO.API;
using Xunit;

namespace Tests
{
    public class DeviceConnectorTests
    {
        [Fact]
        public void ConnectingWhereNoDriveListensFails()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var connector = new APIDeviceConnector();
            try
            {
                var settings = new ProtocolSettings(2000, 1000, 200, 5, 1, 10, 512, 512, 32, 50);
                Exception failure = Record.Exception(() =>
                    connector.ConnectToDevice(IPAddress.Loopback.ToString(), TransportLayer.HmiOverTcp, port, 0, 0, false, settings));

                // The link's refusal comes back through the factory, after it has disposed the
                // connection it began.
                var refused = Assert.IsType<SocketException>(failure);
                Assert.Equal(SocketError.ConnectionRefused, refused.SocketErrorCode);
            }
            finally
            {
                connector.Dispose();
            }
        }
    }
}
