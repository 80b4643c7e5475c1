using System;
using System.Net;
using System.Text;
using Xunit;

namespace Tests
{
    public class WindowServiceTests
    {
        [Fact]
        public void OpenDialogThatCannotBeShownAnswersTheHandlersError()
        {
            using (var requests = new Requests())
            {
                var answer = requests.Ask("openFileDialog", new { dialogTitle = "Open", fileTypeDescription = "Safe" });
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                Assert.Equal("null", answer.Item3);
            }
        }

        [Fact]
        public void SaveDialogThatCannotBeShownAnswersTheHandlersError()
        {
            using (var requests = new Requests())
            {
                var answer = requests.Ask("saveFileDialog", new
                {
                    suggestedFilename = "project.safe",
                    dialogRequestBase = new { dialogTitle = "Save", fileTypeDescription = "Safe", fileTypeExtension = "safe" }
                });
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                Assert.Equal("null", answer.Item3);
            }
        }

        [Fact]
        public void ReportThatCannotBePrintedAnswersPrintingFailed()
        {
            var html = Convert.ToBase64String(Encoding.UTF8.GetBytes("<html><body>Report</body></html>"));
            using (var requests = new Requests())
            {
                var answer = requests.Ask("printCommissioningReport", new { report = new { htmlBase64 = html } });
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);
                Assert.Contains("ERROR.PRINTING_FAILED", answer.Item3);
            }
        }
    }
}
