using System;
using System.Collections.Concurrent;
using System.Net;
using NativeBridge;
using Newtonsoft.Json;
using WebHost;

namespace Tests
{
    /// <summary>
    /// Submits requests as the web page does and waits for their answers.
    /// </summary>
    public sealed class Requests : IDisposable
    {
        private readonly BlockingCollection<Tuple<string, HttpStatusCode, string>> _answers =
            new BlockingCollection<Tuple<string, HttpStatusCode, string>>();
        private int _transaction;

        /// <summary>The tests work on the simulated drives: the program's settings file says so.</summary>
        static Requests()
        {
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(CompositionRoot).Assembly.Location);
            config.AppSettings.Settings["DeviceProvider"].Value = "Simulated";
            config.Save();
        }

        public Requests(params string[] commandLineArgs) : this(new CompositionRoot(commandLineArgs)) { }

        public Requests(CompositionRoot root)
        {
            Root = root;
            Listen(Root.Dispatcher);
        }

        public CompositionRoot Root { get; }

        public void Listen(INativeBridge bridge)
        {
            bridge.RegisterCallback((header, status, response) =>
                _answers.Add(Tuple.Create(header == null ? null : header.Transaction, status,
                    JsonConvert.SerializeObject(response))));
        }

        public static string Header(string transaction, int id = 1) =>
            JsonConvert.SerializeObject(new { callbackFunctionName = "cb", transactionId = id.ToString(), transaction });

        public void Submit(string action, object payload = null, string header = null) =>
            Root.Dispatcher.SubmitWork(action, header ?? Header(action + ++_transaction, _transaction),
                payload as string ?? JsonConvert.SerializeObject(payload ?? new object()));

        public Tuple<string, HttpStatusCode, string> Next(int seconds = 30)
        {
            Tuple<string, HttpStatusCode, string> answer;
            return _answers.TryTake(out answer, TimeSpan.FromSeconds(seconds)) ? answer : null;
        }

        /// <summary>Submits a request and returns its answer (status and JSON payload).</summary>
        public Tuple<string, HttpStatusCode, string> Ask(string action, object payload = null)
        {
            Submit(action, payload);
            return Next();
        }

        /// <summary>Asks and expects 200; returns the answer's JSON.</summary>
        public string Ok(string action, object payload = null)
        {
            var answer = Ask(action, payload);
            Xunit.Assert.True(answer != null && answer.Item2 == HttpStatusCode.OK, action + ": " + (answer == null ? "no answer" : answer.Item3));
            return answer.Item3;
        }

        public void Dispose() => Root.Dispose();
    }
}
