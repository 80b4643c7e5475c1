using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Safe.Core;
using Xunit;

namespace Tests
{
    public class ProjectFileTests
    {
        private static object Project(string path) => new
        {
            project = new
            {
                filename = path,
                isVerified = false,
                validationInfo = new { isDone = true, name = "Ann", company = "Acme", date = "2026-12-13 10:00", comment = "checked" },
                safetyFunctions = new object[]
                {
                    new { id = "STO", parameters = new object[0] },
                    new { id = "SafeMaximumSpeed", parameters = new[] { new { id = "ConfigurationParameterSfSmsLimitPlus", valueAsNumber = 1234.0 } } },
                    new { id = "SafeStopOne", parameters = new[] { new { id = "ConfigurationParameterSfSs1Td1", valueAsNumber = 250.0 } } },
                    new { id = "General_Parameters", parameters = new[] { new { id = "ConfigurationParameterEsCoastStopTime", valueAsNumber = 12.5 } } },
                }
            }
        };

        // Ids are compared as the catalog's enum values, whichever of their names the answer uses.
        internal static bool Is<T>(JToken id, T value) => Enum.Parse(typeof(T), (string)id).Equals(value);

        internal static JToken Function(JObject project, SafetyFunctionId function) =>
            project["safetyFunctions"].FirstOrDefault(f => Is(f["id"], function));

        private static double Value(JObject project, SafetyFunctionId function, SafetyParameterId parameter) =>
            (double)Function(project, function)["parameters"].First(p => Is(p["id"], parameter))["valueAsNumber"];

        [Fact]
        public void SavedProjectLoadsBackWithItsFunctionsAndValues()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".safe");
            var binary = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".safe");
            using (var requests = new Requests())
            {
                requests.Ok("newFile");
                requests.Ok("saveProjectToFile", Project(path));
                var loaded = JObject.Parse(requests.Ok("loadProjectFile", new { filename = path }));
                requests.Ok("saveProjectToFileBinary", new { filename = binary });
                var again = JObject.Parse(requests.Ok("loadProjectFile", new { filename = binary }));

                Assert.Equal(1234.0, Value(loaded, SafetyFunctionId.Sms, SafetyParameterId.ConfigurationParameterSfSmsLimitPlus));
                Assert.Equal(250.0, Value(loaded, SafetyFunctionId.Ss1, SafetyParameterId.ConfigurationParameterSfSs1Td1));
                Assert.Equal(12.5, Value(loaded, SafetyFunctionId.General_Parameters, SafetyParameterId.ConfigurationParameterEsCoastStopTime));
                Assert.Null(Function(loaded, SafetyFunctionId.Sls));
                Assert.Equal("Ann", (string)loaded["validationInfo"]["name"]);
                Assert.Equal("2026-12-13 10:00", (string)loaded["validationInfo"]["date"]);
                Assert.Equal((string)loaded["crc"], (string)again["crc"]);
            }
        }

        [Fact]
        public void MissingFileAndFileThatIsNoProjectAreRefused()
        {
            var notAProject = Path.GetTempFileName();
            File.WriteAllText(notAProject, "just text");
            using (var requests = new Requests())
            {
                foreach (var path in new[] { Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".safe"), notAProject })
                {
                    var answer = requests.Ask("loadProjectFile", new { filename = path });
                    Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                    Assert.Contains("ERROR.LOADPROJECTFILE_FAILED", answer.Item3);
                }
                Assert.Contains("ERROR.SAVEPROJECTFILE_FAILED", requests.Ask("saveProjectToFileBinary", new { filename = notAProject }).Item3);
            }
        }

        [Fact]
        public void UnknownFunctionIsNotSaved()
        {
            using (var requests = new Requests())
            {
                var project = new { project = new { filename = Path.GetTempFileName(), validationInfo = new { isDone = false },
                    safetyFunctions = new[] { new { id = "NoSuchFunction", parameters = new object[0] } } } };
                Assert.Contains("ERROR.SAVEPROJECTFILE_FAILED", requests.Ask("saveProjectToFile", project).Item3);
            }
        }
    }
}
