/*
 * Gives action handlers a common base: the sealed ProcessRequest forwards every request to
 * Execute, so subclasses implement only Execute.
 */
using NativeBridge;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers
{
    public abstract class ActionHandlerBase<TRequest, TResponse>
        : NativeCallHandler<TRequest, TResponse, ErrorMessages>
        where TRequest : class
    {
        /// <summary>
        /// isEnabled defaults to true and description to null; both pass unchanged to the base
        /// handler.
        /// </summary>
        protected ActionHandlerBase(
            string actionName,
            bool isEnabled = true,
            string description = null)
            : base(actionName, isEnabled, description)
        {
        }

        protected sealed override void ProcessRequest(TRequest request, ResponseCallback<TResponse, ErrorMessages> callback)
        {
            Execute(request, callback);
        }

        protected abstract void Execute(TRequest request, ResponseCallback<TResponse, ErrorMessages> callback);
    }
}
