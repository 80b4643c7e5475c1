using System.Collections.Generic;
using System.Net;
using App.Configuration;
using App.SafetyConfig;
using NativeBridge;
using ServiceHandlers;
using WebHost;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ScanFindsTheSimulatedDrivesOnEachFieldbus()
        {
            using (var requests = new Requests())
            {
                Assert.Equal("[\"serial\",\"ethernet\",\"CAN\"]", requests.Ok("getFieldbusNames"));
                var scan = requests.Ok("scanDevices", new { fieldbuses = new[] { "serial", "CAN" } });
                Assert.Contains("\"portOrIp\":\"COM1\"", scan);
                Assert.Contains("\"fieldbus\":\"CAN\"", scan);
                Assert.DoesNotContain("ethernet", scan);
            }
        }

        [Fact]
        public void ConnectsOverEachLinkAndReportsTheDrive()
        {
            using (var requests = new Requests())
            {
                Assert.Contains("N/A", requests.Ok("aboutDialog"));
                requests.Ok("connectToDrive", new { fieldbus = "ethernet", portOrIp = "200.30.50.255" });
                requests.Ok("connectToDrive", new { fieldbus = "CAN", portOrIp = "1" });
                requests.Ok("connectToDrive", new { fieldbus = "serial", portOrIp = "COM1", baudRate = 9600 });

                Assert.Equal("DRIVE.STATUS.CONNECTING", Status(requests.Ask("driveOnlineStatus").Item3));
                Assert.Contains("\"driveName\":\"DummyDevice0\"", requests.Ok("driveOnlineStatus"));
                var statuses = new HashSet<string>();
                for (var poll = 0; poll < 30 && statuses.Count < 2; poll++)
                    statuses.Add(Status(requests.Ok("driveOnlineStatus")));
                Assert.Equal(2, statuses.Count);
                Assert.Contains("\"connectionType\":\"serial\",\"ipAddress\":\"\",\"port\":\"COM1\",\"baudRate\":9600",
                    requests.Ok("getCommunicationParameters"));
                Assert.Contains("Safety option board:6.", requests.Ok("aboutDialog"));

                requests.Ok("disconnectDrive");
                Assert.Equal("DRIVE.STATUS.CONNECTING", Status(requests.Ask("driveOnlineStatus").Item3));
            }
        }

        private static string Status(string json) => Newtonsoft.Json.Linq.JObject.Parse(json)["statusLanguageId"].ToString();

        [Fact]
        public void PortWithoutDriveGivesConnectError()
        {
            using (var requests = new Requests())
            {
                var answer = requests.Ask("connectToDrive", new { fieldbus = "serial", portOrIp = "COM9", baudRate = 9600 });
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                Assert.Contains("ERROR.CONNECT_TO_DRIVE", answer.Item3);
                Assert.Contains("COM9", answer.Item3);
            }
        }

        /// <summary>A provider whose drives have no safety board.</summary>
        private class NoSafetyProvider : IDeviceProvider
        {
            public IDevice FindDeviceByPort(string comPortName, int baudrate, out ResultCode errorCode) { errorCode = ResultCode.SafetyNotSupported; return null; }
            public IDevice FindDeviceByPort(string usbDriveName, out ResultCode errorCode) { errorCode = ResultCode.SafetyNotSupported; return null; }
            public IDevice FindDeviceByPort(int iporComPortNumber, int baudrate, out ResultCode errorCode) { errorCode = ResultCode.SafetyNotSupported; return null; }
            public void ReleaseDevice(IDevice device) { }
            public IList<DataLinkKind> GetDataLinkKinds() => new List<DataLinkKind>();
            public IList<IDataLink> GetDeviceEntries(IList<DataLinkKind> deviceTypes, int baudrate) => new List<IDataLink>();
        }

        [Fact]
        public void DriveWithoutSafetyBoardIsRefused()
        {
            var log = new FileLogger(System.IO.Path.GetTempFileName());
            Assert.Contains("ERROR.CONNECT_NO_SAFETY_SUPPORT", Connect(new NoSafetyProvider(), log, "COM1", 0));
        }

        [Fact]
        public void RealDriveThatDoesNotAnswerGivesConnectError()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var log = new FileLogger(System.IO.Path.GetTempFileName());
            var provider = new Safety.Configuration.DeviceManager(null, new DeviceInfoSet(), new Safety.Configuration.ContainerTrace(log), log);
            Assert.Contains("ERROR.CONNECT_TO_DRIVE", Connect(provider, log, "127.0.0.1", port));
        }

        /// <summary>Asks connectToDrive over the "serial" fieldbus of the given provider; returns the answer's JSON.</summary>
        private static string Connect(IDeviceProvider provider, FileLogger log, string portOrIp, int baudRate)
        {
            var action = new ConnectToDriveAction(log, new ContainerSource(provider, log), new CommunicationSettings());
            object answer = null;
            action.Dispatch(new Utils.Core.ServiceFacade.Payload.NativeCallInputHeader(),
                new Safe.Adapter.ServiceInteraction.Payload.ConnectToDrive.ConnectToDriveRequest { Datalink = "serial", PortOrIp = portOrIp, BaudRate = baudRate },
                (header, status, response) => answer = response);
            return Newtonsoft.Json.JsonConvert.SerializeObject(answer);
        }

        [Fact]
        public void SecondConnectReleasesTheFirstDrive()
        {
            using (var requests = new Requests())
            {
                var root = requests.Root;
                var source = new ContainerSource(root.DeviceProvider, root.Logger);
                Assert.True(source.Connect("COM1", 9600, out var first));
                var firstDevice = source.ActiveConnection;
                Assert.True(source.Connect("COM2", 9600, out var second));
                Assert.NotSame(firstDevice, source.ActiveConnection);
                source.RequestOnlineStatusUpdate();
                Assert.Equal("DummyDevice1", source.CurrentOnlineStatus.AntriebsName);
                Assert.False(source.Connect("COM9", 9600, out var none));
                Assert.Null(source.ActiveConnection);
                Assert.Equal(ConnectResult.NOTOK, none);
            }
        }
    }
}
