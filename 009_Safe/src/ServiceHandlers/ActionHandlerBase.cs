using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers
{
    /// <summary>
    /// Fixes the error payload type to ErrorMessages so action handlers only choose their request
    /// and response types.
    /// </summary>
    public abstract class ActionHandlerBase<TRequest, TResponse>
        : ServiceHandlerBase<TRequest, TResponse, ErrorMessages>
        where TRequest : class
    {
        protected ActionHandlerBase(
            string actionName,
            bool isEnabled = true,
            string description = null)
            : base(actionName, isEnabled, description)
        {
        }
    }
}
