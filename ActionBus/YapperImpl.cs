using Utils.Core.ServiceFacade.Payload;
using App.Background;
using NativeBridge;

namespace ActionBus
{
    /// <summary>
    /// Holds an action together with its request header and payload
    /// </summary>
    internal class WorkItem
    {
        /// <summary>
        /// The definition whose Do method runs this item.
        /// </summary>
        internal INativeCallHandler Handler { get; set; }
        internal NativeCallInputHeader Header { get; set; }
        internal object Payload { get; set; }
    }

    /// <summary>
    /// Holds a running task and its work item
    /// </summary>
    internal class RunningAction
    {
        /// <summary>
        /// Kept so cleanup can report the header and payload of a faulted task.
        /// </summary>
        internal WorkItem WorkItem { get; set; }
        /// <summary>
        /// Its completion, cancellation or fault state decides when the entry is removed.
        /// </summary>
        internal IThreadRunner Task { get; set; }
    }
}
