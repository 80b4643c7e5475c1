/*
 * Handler contract: name, request contract type, payload-logging settings, and a generic Dispatch
 * taking a header and request, reporting through NativeCallCallback, aliased as
 * ServiceOperationStatusCallback.
 */
namespace NativeBridge
{
    using Utils.Core.ServiceFacade.Payload;

    using ServiceOperationStatusCallback =
                NativeCallCallback;

    using System;

    public interface INativeCallHandler
    {
        bool AllowRequestPaylodLogging { get; }

        string PaylodLoggingReqExpFilter { get; }

        string Name { get; }

        Type ContractType { get; }

        void Dispatch<TPayload>(
           NativeCallInputHeader header
            , TPayload request
            , ServiceOperationStatusCallback callback)
            where TPayload : class;
    }
}
