using System.Net;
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
            using (var requests = new Requests("/tmp/started.safe"))
            {
                Assert.Contains("\"safe\"", requests.Ask("defaultSaveDirectory").Item3);
                Assert.Contains("/tmp/started.safe", requests.Ask("startupFromFile").Item3);
                var ports = requests.Ask("getAvailableSerialPorts");
                Assert.Equal(HttpStatusCode.OK, ports.Item2);
                Assert.StartsWith("[", ports.Item3);
            }
        }
    }
}
