using System.Net;
using Utils.Core.ServiceFacade.Payload;

namespace WebHost
{
    public delegate void ScriptCallbackHandler(NativeCallInputHeader header, HttpStatusCode status, object response);
}
