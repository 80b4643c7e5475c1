/*
 * Disposable bridge taking work as action plus header and payload JSON, and registering a result
 * callback.
 */
namespace NativeBridge
{
    using System;

    using Utils.Core.ServiceFacade.Payload;

    public interface INativeBridge : IDisposable
    {
        void SubmitWork(string action, string headerJson, string payloadJson);

        void RegisterCallback(
            NativeCallCallback callback);
    }
}
