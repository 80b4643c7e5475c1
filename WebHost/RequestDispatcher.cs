using System.Runtime.InteropServices;
using ActionBus;

namespace WebHost
{
    /// <summary>
    /// The page's scripting object: the page submits its requests here, and the answers come back
    /// through the registered callback handler.
    /// </summary>
    [ComVisible(true)]
    public class RequestDispatcher
    {
        private readonly ActionDispatcher _dispatcher;

        public RequestDispatcher(ActionDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void RegisterCallbackHandler(ScriptCallbackHandler handler)
        {
            _dispatcher.RegisterCallback((header, status, response) => handler(header, status, response));
        }

        public string ToJson(object data)
        {
            return _dispatcher.Serialize(data);
        }

        public void SubmitWork(string action, string headerJson, string payloadJson)
        {
            _dispatcher.SubmitWork(action, headerJson, payloadJson);
        }
    }
}
