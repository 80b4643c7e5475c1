using System.IO;
using System.Net;
using Xunit;

namespace Tests
{
    public class DriveDataTests
    {
        private static Requests Connected()
        {
            var requests = new Requests();
            requests.Ok("connectToDrive", new { fieldbus = "serial", portOrIp = "COM1", baudRate = 9600 });
            return requests;
        }

        [Fact]
        public void FaultsAreReadAndReset()
        {
            using (var requests = Connected())
            {
                var faults = requests.Ok("getFaults");
                Assert.Contains("Undertemp", faults);
                Assert.Contains("FAULTS.MOTOR_CURRENT", faults);
                requests.Ok("resetFaults");
                Assert.Contains("\"rows\":[]", requests.Ok("getFaults"));
            }
        }

        [Fact]
        public void MonitoringDataAndOperatingStatus()
        {
            using (var requests = Connected())
            {
                var monitoring = requests.Ok("getMonitoringData");
                Assert.Contains("\"port\":\"STOOUT\"", monitoring);
                Assert.Contains("UNIT.RPM", monitoring);
                Assert.Contains("\"fault\":true", requests.Ok("getDriveOperatingStatus"));
            }
        }

        [Fact]
        public void DriveControlStartsAndStopsTheDrive()
        {
            using (var requests = Connected())
            {
                requests.Ok("driveControl", new { command = "START" });
                Assert.Contains("\"run\":true", requests.Ok("getDriveOperatingStatus"));
                requests.Ok("driveControl", new { command = "STOP" });
                Assert.Contains("\"run\":false", requests.Ok("getDriveOperatingStatus"));
                requests.Ok("driveControl", new { command = "RESET" });
                Assert.Contains("\"ready\":true", requests.Ok("getDriveOperatingStatus"));
                Assert.Contains("ERROR.CONTROLLING_DRIVE", requests.Ask("driveControl", new { command = "JUMP" }).Item3);
            }
        }

        [Fact]
        public void PasswordsChangeOnlyWithTheAdminPassword()
        {
            using (var requests = Connected())
            {
                var wrong = requests.Ask("changePassword", new { role = "admin", adminPassword = "wrong", password = "New" });
                Assert.Contains("ERROR.CHANGE_ADMIN_EPASSWORD", wrong.Item3);
                requests.Ok("changePassword", new { role = "service", adminPassword = "Admin", password = "S2" });
                requests.Ok("changePassword", new { role = "admin", adminPassword = "Admin", password = "A2" });
                Assert.Contains("ERROR.CHANGE_SERVICE_EPASSWORD",
                    requests.Ask("changePassword", new { role = "service", adminPassword = "Admin", password = "S3" }).Item3);
            }
        }

        [Fact]
        public void ActivityLogIsReadAndSavedAsCsv()
        {
            var path = Path.GetTempFileName();
            using (var requests = Connected())
            {
                Assert.Contains("\"extra\":\"DOM=0x01\"", requests.Ok("readActivityLog"));
                requests.Ok("saveActivityLog", new { filePath = path });
            }
            var lines = File.ReadAllLines(path);
            Assert.Equal("Activity time;Requested;Active;Reached;Faults;Inputs and outputs;Extra information", lines[0]);
            Assert.Equal(256, lines.Length);
        }

        [Fact]
        public void EveryDriveJobWithoutConnectionAnswersNoConnection()
        {
            using (var requests = new Requests())
            {
                foreach (var action in new[] { "getFaults", "resetFaults", "getDriveOperatingStatus", "driveControl", "changePassword", "readActivityLog" })
                {
                    var answer = requests.Ask(action, new { command = "START", role = "admin" });
                    Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                    Assert.Contains("ERROR.NO_CONNECTION", answer.Item3);
                }
                Assert.Contains("ERROR.READ_MONITORDATA_FAILED", requests.Ask("getMonitoringData").Item3);
                Assert.Equal(HttpStatusCode.InternalServerError, requests.Ask("getDriveInfoForCommissioningReport").Item2);
                Assert.Contains("ERROR.SAVEACTIVITYLOG_FAILED", requests.Ask("saveActivityLog", new { filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "x.csv") }).Item3);
            }
        }
    }
}
