namespace NativeBridge
{
    /// <summary>
    /// Can be used to cancel out of a long running service operation.
    /// </summary>
    public struct CancellationState
    {
        /// <summary>
        /// A struct, so each holder works on its own copy; setting the flag on a copy is not seen
        /// by others.
        /// </summary>
        public bool IsCancellationRequested { get; set; }
    }
}
