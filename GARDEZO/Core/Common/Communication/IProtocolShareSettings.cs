namespace GARDEZO.Core.Common.Communication
{
    /// <summary>
    /// Protocol and client port access for sharing.
    /// </summary>
    public interface IProtocolShareSettings
    {
        /// <summary>
        /// Port in.
        /// </summary>
        int PortIn { get; }

        /// <summary>
        /// Port out.
        /// </summary>
        int PortOut { get; }
    }
}
