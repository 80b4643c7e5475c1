namespace GARDEZO.Core.Common.Return
{
    /// <summary>
    /// Every service returns an instance which implements this interface.
    /// </summary>
    public interface IServiceReturn
    {
        /// <summary>
        /// High-level category; ErrorCode holds the raw device code.
        /// </summary>
        ServiceError Error { get; }

        /// <summary>
        /// Low-level error code.
        /// </summary>
        short ErrorCode { get; }

        /// <summary>
        /// Determines whether operation was successful or not.
        /// </summary>
        bool Ok { get; }

        /// <summary>
        /// Data of the SLAT error message package.
        /// </summary>
        byte[] ErrorData { get; set; }
    }

    /// <summary>
    /// Declared covariant (out T), so a return of a derived type can be used as one of its base
    /// type.
    /// </summary>
    public interface IServiceReturn<out T> : IServiceReturn
    {
        /// <summary>
        /// Value of the operation.
        /// </summary>
        T Value { get; }
    }
}
