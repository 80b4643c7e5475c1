/*
 * Delivers a call result: the originating header, an HTTP status, and an untyped response.
 */
namespace NativeBridge
{
    using System.Net;

    using Utils.Core.ServiceFacade.Payload;

    public delegate void NativeCallCallback(
        NativeCallInputHeader header
        , HttpStatusCode status
        , object response);
}
