namespace GARDEZO.API.Common
{
    using GARDEZO.Core.Common.Communication;

    /// <summary>
    /// Preferences used to adjust low-level protocol between two exchange-ends.
    /// </summary>
    public class ProtocolSettings : IProtocolSettings
    {
        /// <summary>
        /// Connection establishement timeout.
        /// </summary>
        private uint pConnectingTimeout;

        /// <summary>
        /// Timeout for waitinf for any message.
        /// </summary>
        private uint pMessageTimeout;

        /// <summary>
        /// Messsage resend delay.
        /// </summary>
        private uint pResendTimeout;

        /// <summary>
        /// Message resend attempts limit.
        /// </summary>
        private byte pResendCount;

        /// <summary>
        /// Pause after last send. Used to help calm down notebooks.
        /// </summary>
        private uint pIdleDelay;

        /// <summary>
        /// Resolution of all timeout watchers.
        /// </summary>
        private uint pTimerTick;

        /// <summary>
        /// Max message data length.
        /// </summary>
        private uint pMaxMessageDataSize;

        /// <summary>
        /// Max micro exchange data length.
        /// </summary>
        private uint pMaxBlockDataSize;

        /// <summary>
        /// Max micro exchange data length used with Infineon chips (instead of <see cref="MaxBlockDataSize"/>).
        /// </summary>
        private uint pMaxBlockDataSizForNx;

        /// <summary>
        /// Delay caused by change of bitrate.
        /// </summary>
        private readonly uint pBaudRateChangeDelay;

        /// <summary>
        /// <see cref="IProtocolShareSettings"/>.
        /// </summary>
        private IProtocolShareSettings pIProtocolShareSettings;

        /// <summary>
        /// Create <see cref="ProtocolSettings"/>.
        /// </summary>
        /// <param name="connectingTimeout">Connection establishement timeout.</param>
        /// <param name="messageTimeout">Timeout for waitinf for any message.</param>
        /// <param name="resendTimeout">Messsage resend delay.</param>
        /// <param name="resendCount">Message resend attempts limit.</param>
        /// <param name="idleDelay">Pause after last send. Used to help calm down notebooks.</param>
        /// <param name="timerTick">Resolution of all timeout watchers.</param>
        /// <param name="maxMessageDataSize">Max message data length.</param>
        /// <param name="maxBlockDataSize">Max micro exchange data length.</param>
        /// <param name="maxBlockDataSizForNx">Max micro exchange data length used with Infineon chips (instead of <see cref="MaxBlockDataSize"/>).</param>
        /// <param name="baudRateChangeDelay">Delay caused by change of bitrate.</param>
        public ProtocolSettings(
            uint connectingTimeout = 30 * 1000, // 30 sec
            uint messageTimeout = 4 * 1000, // 4 sec
            uint resendTimeout = 200, // 200 ms
            byte resendCount = 5,
            uint idleDelay = 1, // 1 ms
            uint timerTick = 10, // 10 ms
            uint maxMessageDataSize = 512,
            uint maxBlockDataSize = 512,
            uint maxBlockDataSizForNx = 32,
            uint baudRateChangeDelay = 50) // 50 ms
        {
            // Setters are private, so every value except ShareSettings is fixed once the
            // constructor ends. Defaults give 30000 ms to connect, 4000 ms per message and 200 ms
            // between resends.
            this.ConnectingTimeout = connectingTimeout;
            this.MessageTimeout = messageTimeout;
            this.ResendTimeout = resendTimeout;
            // ResendCount is a byte, so at most 255 resends can be asked for. With the defaults,
            // five resends 200 ms apart span about 1000 ms.
            this.ResendCount = resendCount;
            this.IdleDelay = idleDelay;
            // TimerTick sets how finely timeouts are watched. With a 10 ms tick, the 200 ms resend
            // delay is measured in 20 ticks.
            this.TimerTick = timerTick;
            this.MaxMessageDataSize = maxMessageDataSize;
            this.MaxBlockDataSize = maxBlockDataSize;
            // The value for Nx devices is kept apart from MaxBlockDataSize and defaults to 32
            // rather than 512. Callers pick one or the other; the two are never combined here.
            this.MaxBlockDataSizForNx = maxBlockDataSizForNx;
            // Written straight to a readonly field because BaudRateChangeDelay has no setter. It
            // can change only through this constructor.
            this.pBaudRateChangeDelay = baudRateChangeDelay;
        }

        /// <inheritdoc/>
        public uint ConnectingTimeout
        {
            get
            {
                return this.pConnectingTimeout;
            }

            private set
            {
                this.pConnectingTimeout = value;
            }
        }

        /// <inheritdoc/>
        public uint MessageTimeout
        {
            get
            {
                return this.pMessageTimeout;
            }

            private set
            {
                this.pMessageTimeout = value;
            }
        }

        /// <inheritdoc/>
        public uint ResendTimeout
        {
            get
            {
                return this.pResendTimeout;
            }

            private set
            {
                this.pResendTimeout = value;
            }
        }

        /// <inheritdoc/>
        public byte ResendCount
        {
            get
            {
                return this.pResendCount;
            }

            private set
            {
                this.pResendCount = value;
            }
        }

        /// <inheritdoc/>
        public uint IdleDelay
        {
            get
            {
                return this.pIdleDelay;
            }

            private set
            {
                this.pIdleDelay = value;
            }
        }

        /// <inheritdoc/>
        public uint TimerTick
        {
            get
            {
                return this.pTimerTick;
            }

            private set
            {
                this.pTimerTick = value;
            }
        }

        /// <inheritdoc/>
        public uint MaxMessageDataSize
        {
            get
            {
                return this.pMaxMessageDataSize;
            }

            private set
            {
                this.pMaxMessageDataSize = value;
            }
        }

        /// <inheritdoc/>
        public uint MaxBlockDataSize
        {
            get
            {
                return this.pMaxBlockDataSize;
            }

            private set
            {
                this.pMaxBlockDataSize = value;
            }
        }

        /// <inheritdoc/>
        public uint MaxBlockDataSizForNx
        {
            get
            {
                return this.pMaxBlockDataSizForNx;
            }

            private set
            {
                this.pMaxBlockDataSizForNx = value;
            }
        }

        /// <inheritdoc/>
        public uint BaudRateChangeDelay
        {
            get
            {
                return this.pBaudRateChangeDelay;
            }
        }

        /// <inheritdoc/>
        public IProtocolShareSettings ShareSettings
        {
            // ShareSettings is not set by the constructor and stays null until a caller assigns
            // it. Readers must allow for null.
            get
            {
                return this.pIProtocolShareSettings;
            }

            // This is the only public setter, so shared port settings can be swapped after
            // construction while every timing value stays fixed.
            set
            {
                this.pIProtocolShareSettings = value;
            }
        }
    }
}
