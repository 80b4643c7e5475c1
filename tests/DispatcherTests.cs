using System;
using System.IO;
using System.Net;
using System.Threading;
using ActionBus;
using App.Background;
using NativeBridge;
using WebHost;
using Xunit;

namespace Tests
{
    public class DispatcherTests
    {
        /// <summary>A handler that answers only when the test lets it.</summary>
        private class HeldHandler : NativeCallHandler<object, string, object>
        {
            public readonly ManualResetEvent Release = new ManualResetEvent(false);

            public HeldHandler(string filter = null) : base("held", true, filter) { }

            protected override void ProcessRequest(object request, ResponseCallback<string, object> callback)
            {
                Release.WaitOne(TimeSpan.FromSeconds(10));
                callback(HttpStatusCode.OK, "done");
            }
        }

        [Fact]
        public void SecondRequestOfARunningTransactionGets429()
        {
            var handler = new HeldHandler();
            var log = new FileLogger(Path.GetTempFileName());
            var dispatcher = new ActionDispatcher(new ActionRegistry(new INativeCallHandler[] { handler }),
                new JsonSerializerService(), new ThreadRunnerFactory(), log);
            using (var requests = new Requests())
            {
                requests.Listen(dispatcher);
                dispatcher.SubmitWork("held", Requests.Header("held", 1), "{}");
                Thread.Sleep(300);
                dispatcher.SubmitWork("held", Requests.Header("held", 2), "{}");

                Assert.Equal((HttpStatusCode)429, requests.Next().Item2);
                handler.Release.Set();
                Assert.Equal(HttpStatusCode.OK, requests.Next().Item2);
            }
            dispatcher.Dispose();
        }

        [Fact]
        public void HeaderThatDoesNotParseOrIsEmptyGets500AndUnknownActionNoAnswer()
        {
            using (var requests = new Requests())
            {
                requests.Submit("getUserSettings", header: "not json");
                var answer = requests.Next();
                Assert.Null(answer.Item1);
                Assert.Equal(HttpStatusCode.InternalServerError, answer.Item2);

                requests.Submit("getUserSettings", header: "");
                Assert.Equal(HttpStatusCode.InternalServerError, requests.Next().Item2);
                requests.Submit("getUserSettings");
                Assert.Equal(HttpStatusCode.OK, requests.Next().Item2);

                requests.Submit("noSuchAction");
                Assert.Null(requests.Next(3));
            }
        }

        [Fact]
        public void PasswordFilterKeepsThePasswordOutOfTheLog()
        {
            var logPath = Path.GetTempFileName();
            var handler = new HeldHandler("\"password\":.*.\"");
            handler.Release.Set();
            var dispatcher = new ActionDispatcher(new ActionRegistry(new INativeCallHandler[] { handler }),
                new JsonSerializerService(), new ThreadRunnerFactory(), new FileLogger(logPath));
            using (var requests = new Requests())
            {
                requests.Listen(dispatcher);
                dispatcher.SubmitWork("held", Requests.Header("held"), "{\"project\":1,\"password\":\"Secret42\"}");
                Assert.Equal(HttpStatusCode.OK, requests.Next().Item2);
            }
            dispatcher.Dispose();
            var log = File.ReadAllText(logPath);
            Assert.Contains("***", log);
            Assert.DoesNotContain("Secret42", log);
        }
    }
}
