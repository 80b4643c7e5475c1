using Safe.Core;

namespace Safe.Adapter.SafetyFunction.Enums
{
    /// <summary>
    /// The numeric values are fixed and should not be renumbered if stored values depend on them.
    /// </summary>
    public enum AcknowledgeModeValue
    {
        /// <summary>
        /// Automatically acknowledge the feature is removed.
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// Manual ack is required.
        /// </summary>
        Manual = 1
    }
}
