/*
 * Holds a static, non-readonly default application name string.
 */
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers
{
    internal static class AppConstants {
        internal static string DefaultAppName = "safe";
    }
}
