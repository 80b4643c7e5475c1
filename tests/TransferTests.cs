using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Safe.Core;
using Xunit;

namespace Tests
{
    public class TransferTests
    {
        private static Requests Connected(string port = "COM1")
        {
            var requests = new Requests();
            requests.Ok("connectToDrive", new { fieldbus = "serial", portOrIp = port, baudRate = 9600 });
            return requests;
        }

        private static object Upload(string password, double limit) => new
        {
            password,
            project = new
            {
                validationInfo = new { isDone = false },
                safetyFunctions = new object[]
                {
                    new { id = "STO", parameters = new object[0] },
                    new { id = "SafeMaximumSpeed", parameters = new[] { new { id = "ConfigurationParameterSfSmsLimitPlus", valueAsNumber = limit } } },
                }
            }
        };

        private static double? Limit(string project) =>
            (double?)ProjectFileTests.Function(JObject.Parse(project), SafetyFunctionId.Sms)?["parameters"]
                .First(p => ProjectFileTests.Is(p["id"], SafetyParameterId.ConfigurationParameterSfSmsLimitPlus))["valueAsNumber"];

        [Fact]
        public void ProjectGoesToTheDriveIsVerifiedAndSealed()
        {
            using (var requests = Connected())
            {
                var drive = requests.Ok("downloadProject");
                Assert.Contains("\"name\":\"ValidationUser\"", drive);
                Assert.Contains("DRIVEINFO.DRIVETYPE", requests.Ok("getDriveInfoForCommissioningReport"));

                requests.Ok("uploadProject", Upload("Admin", 1500));
                var changed = requests.Ok("downloadProject");
                Assert.Equal(1500, Limit(changed));
                Assert.NotEqual((string)JObject.Parse(drive)["crc"], (string)JObject.Parse(changed)["crc"]);

                requests.Ok("verifyAndApprove", new { containerVerificationDone = true });
                Assert.Contains("ERROR.VERIFYANDAPPROVE_FAILED", requests.Ask("verifyAndApprove", new { containerVerificationDone = true }).Item3);
                requests.Ok("validateSystem", new { projectValidationInfo = new { isDone = true, name = "Ann", company = "Acme", date = "2026-12-13 11:00" }, password = "Admin" });
                requests.Ok("uploadProjectBinary", new { password = "Service" });
                Assert.Contains("\"name\":\"Ann\"", requests.Ok("downloadProject"));
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var requests = Connected())
            {
                requests.Ok("downloadProject");
                var answer = requests.Ask("uploadProject", Upload("wrong", 1500));
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                Assert.Contains("ERROR.UPLOAD_PROJECT_WRITE", answer.Item3);
                Assert.Contains("ERROR.UPLOAD_SEALED_CONTAINER_FAILED", requests.Ask("uploadProjectBinary", new { password = "wrong" }).Item3);
            }
        }

        [Fact]
        public void VersionDialogsCompareTheBoardWithTheTool()
        {
            using (var requests = Connected("COM20"))
            {
                Assert.Contains("MODALS.UPDATE_TOOL_SUGGESTION", requests.Ok("displayIncompatibleVersionInfoDialog"));
                requests.Ok("connectToDrive", new { fieldbus = "serial", portOrIp = "COM21", baudRate = 9600 });
                Assert.Contains("MODALS.UPDATE_VSE_SUGGESTION", requests.Ok("displayIncompatibleVersionInfoDialog"));
                requests.Ok("connectToDrive", new { fieldbus = "serial", portOrIp = "COM1", baudRate = 9600 });
                Assert.Contains("\"displayDialog\":false", requests.Ok("displayIncompatibleVersionInfoDialog"));

                // The drive's containers carry version 0.000, older than its board's major version 6.
                requests.Ok("downloadProject");
                var binary = requests.Ok("displayIncompatibleBinaryVersionInfoDialog");
                Assert.Contains("\"displayDialog\":true", binary);
                Assert.Contains("0.000", binary);
                Assert.Contains("MODALS.RECREATE_PARAMETER_FILE_SUGGESTION", binary);
            }
        }

        [Fact]
        public void TransferWithoutConnectionAnswersNoConnection()
        {
            using (var requests = new Requests())
            {
                foreach (var action in new[] { "downloadProject", "uploadProject", "uploadProjectBinary", "validateSystem", "verifyAndApprove" })
                {
                    var answer = requests.Ask(action, Upload("Admin", 1));
                    Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                    Assert.Contains("ERROR.NO_CONNECTION", answer.Item3);
                }
            }
        }
    }
}
