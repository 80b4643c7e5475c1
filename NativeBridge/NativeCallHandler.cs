/*
 * Adapts a typed request handler to the untyped INativeCallHandler contract. Dispatch casts the
 * payload to TRequest and passes it to the subclass's ProcessRequest with a ResponseCallback; when
 * that callback fires, the status and one result object go, with the original header, to the
 * caller's NativeCallCallback. The name and logging settings are fixed at construction and have no
 * public setter.
 */
namespace NativeBridge
{
    using System;
    using System.Net;
    using Utils.Core.ServiceFacade.Payload;

    using ServiceOperationStatusCallback =
        NativeCallCallback;

    /// <summary>
    /// Output and error are optional and fall back to their type defaults, so a subclass can report
    /// a status alone.
    /// </summary>
    public delegate void ResponseCallback
        <in TOutput, in TError>(
            HttpStatusCode status
            , TOutput output = default(TOutput)
            , TError error = default(TError));

    public abstract class NativeCallHandler
        <TRequest, TOutput, TError>
        : INativeCallHandler
        where TRequest : class
        where TError : class
    {
        private bool allowRequestPayloadLogging;

        private string payloadLoggingRegExpFilter;

        private string name;

        protected NativeCallHandler(
            string name
            , bool allowRequestPayloadLogging = true
            , string payloadLoggingRegExpFilter = null)
        {
            this.Name = name;
            this.AllowRequestPaylodLogging = allowRequestPayloadLogging;
            this.PaylodLoggingReqExpFilter = payloadLoggingRegExpFilter;
        }

        public bool AllowRequestPaylodLogging
        {
            get => this.allowRequestPayloadLogging;
            private set => this.allowRequestPayloadLogging = value;
        }

        public string PaylodLoggingReqExpFilter
        {
            get => this.payloadLoggingRegExpFilter;
            private set => this.payloadLoggingRegExpFilter = value;
        }

        public string Name
        {
            get => this.name;
            private set => this.name = value;
        }

        protected abstract void ProcessRequest(
            TRequest request
            , ResponseCallback<TOutput, TError> callback);

        public void Dispatch<TPayload>(
           NativeCallInputHeader header
            , TPayload request
            , ServiceOperationStatusCallback callback)
            where TPayload : class
        {
            // The as cast yields null when the payload is null or not a TRequest, so
            // ProcessRequest then receives null instead of an exception being thrown.
            this.ProcessRequest(
              request as TRequest
              , (status, d, d1) =>
                  {
                      // The error takes precedence: a non-null error is forwarded as the response,
                      // otherwise the output is, even when it is null. Example: (NotFound,
                      // someOutput, errorObj) forwards errorObj.
                      if (d1 == null)
                          callback(
                                 header
                                 , status
                                 , d);
                      else
                          callback(
                                 header
                                 , status
                                 , d1);
                  });
        }
        public Type ContractType => typeof(TRequest);
    }
}
