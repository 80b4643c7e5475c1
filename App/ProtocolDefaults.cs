using System;

namespace App
{
    /// <summary>
    /// HMI communication protocol settings.
    /// </summary>
    public class ProtocolDefaults
    {
        /// <summary>
        /// Receive ring length in bytes.
        /// </summary>
        public UInt32 ReceiveBufferSize = 512;
        /// <summary>
        /// Transmit ring length in bytes.
        /// </summary>
        public UInt32 SendBufferSize = 512;
        /// <summary>
        /// Maximum message size, applicable for transmit and receive.
        /// </summary>
        public UInt32 HeaderSize = 32;
        /// <summary>
        /// Default timeout in milliseconds.
        /// </summary>
        public UInt32 ResponseTimeoutMs = 200;
        /// <summary>
        /// Number of transmit retries i.e. Repeat(0..255).
        /// </summary>
        public byte RetryCount = 5;
        /// <summary>
        /// Number of steps.
        /// </summary>
        public UInt32 MaxConcurrentRequests = 1;
        /// <summary>
        /// Timeout for step in ms.
        /// </summary>
        public UInt32 PollIntervalMs = 10;
    }
}
