namespace GARDEZO.Core.Common.Communication
{
    /// <summary>
    /// Protocol settings.
    /// I decided to use an interface because it is easier to "inject" another interface than using a static object in SLAT.
    /// But SLAT itself doesn't use the interface but the static class.
    /// </summary>
    public interface IProtocolSettings
    {
        /// <summary>
        /// Timeout for connection.
        /// </summary>
        uint ConnectingTimeout { get; }

        /// <summary>
        /// Timeout after sending a message.
        /// </summary>
        uint MessageTimeout { get; }

        /// <summary>
        /// Resend timeout.
        /// </summary>
        uint ResendTimeout { get; }

        /// <summary>
        /// Amount of retries if an response is not received, timeout.
        /// </summary>
        byte ResendCount { get; }

        /// <summary>
        /// Bus idle delay between message.
        /// </summary>
        uint IdleDelay { get; }

        /// <summary>
        /// Ring buffer timer tick.
        /// Number to describe how fast the buffer will be read.
        /// </summary>
        uint TimerTick { get; }

        /// <summary>
        /// Maximum data size in Message.
        /// </summary>
        uint MaxMessageDataSize { get; }

        /// <summary>
        /// Maximum data size in Block.
        /// </summary>
        uint MaxBlockDataSize { get; }

        /// <summary>
        /// Maximum data size in Block for NX (has a bug causing the confix per block to be the Maximum - 1).
        /// </summary>
        uint MaxBlockDataSizForNx { get; }

        /// <summary>
        /// Delay after baud rate change.
        /// </summary>
        uint BaudRateChangeDelay { get; }

        /// <summary>
        /// Access to the ShareSettings.
        /// </summary>
        IProtocolShareSettings ShareSettings { get; }
    }
}
