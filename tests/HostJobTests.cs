using System.IO;
using System.IO.Ports;
using System.Net;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class HostJobTests
    {
        [Fact]
        public void ChangedLanguageIsTheUsersSetting()
        {
            using (var requests = new Requests())
            {
                Assert.Equal(HttpStatusCode.OK, requests.Ask("changeLanguage", new { currentLanguage = "de" }).Item2);
                Assert.Contains("\"de\"", requests.Ask("getUserSettings").Item3);
            }
        }

        [Fact]
        public void DefaultSaveDirectoryAndStartupFileAndSerialPorts()
        {
            var startedWith = Path.Combine(Path.GetTempPath(), "started.safe");
            using (var requests = new Requests(startedWith))
            {
                Assert.Contains("\"safe\"", requests.Ask("defaultSaveDirectory").Item3);
                Assert.Contains(JsonConvert.SerializeObject(startedWith), requests.Ask("startupFromFile").Item3);
                var ports = requests.Ask("getAvailableSerialPorts");
                Assert.Equal(HttpStatusCode.OK, ports.Item2);
                Assert.Equal(JsonConvert.SerializeObject(SerialPort.GetPortNames()), ports.Item3);
            }
        }
    }
}
