/*
 * Holds protocol timing and size limits, all set once by the constructor, which uses defaults for
 * any argument left out. The values are read through properties whose setters are private, so they
 * cannot change after construction. No range checks are made, so zero or any other value is stored
 * as given.
 */
namespace App
{
    using GARDEZO.Core.Common.Communication;

    internal class ProtocolSettings : IProtocolSettings
    {
        /// <summary>
        /// By default the connecting timeout is 30000, the message timeout 4000, the resend timeout
        /// 200 with 5 resends, and both size limits 512. The Nx block limit is 32.
        /// </summary>
        public ProtocolSettings(uint connectingTimeout = 30000U, uint messageTimeout = 4000U, uint resendTimeout = 200U, byte resendCount = 5, uint idleDelay = 1U, uint timerTick = 10U, uint maxMessageDataSize = 512U, uint maxBlockDataSize = 512U, uint maxBlockDataSizeForNx = 32U, uint baudRateChangeDelay = 50U)
        {
            this.ConnectingTimeout = connectingTimeout;
            this.MessageTimeout = messageTimeout;
            this.ResendTimeout = resendTimeout;
            // resendCount is a byte, so the largest resend count that can be passed in is 255.
            this.ResendCount = resendCount;
            this.IdleDelay = idleDelay;
            this.TimerTick = timerTick;
            this.MaxMessageDataSize = maxMessageDataSize;
            this.MaxBlockDataSize = maxBlockDataSize;
            this.MaxBlockDataSizForNx = maxBlockDataSizeForNx;
            // The readonly field is assigned directly because BaudRateChangeDelay has no setter,
            // and the constructor is the only place it can be written.
            this.baudRateChangeDelay = baudRateChangeDelay;
        }

        // Fields
        private uint connectingTimeout;
        private uint messageTimeout;
        private uint resendTimeout;
        private byte resendCount;
        private uint idleDelay;
        private uint timerTick;
        private uint maxMessageDataSize;
        private uint maxBlockDataSize;
        private uint maxBlockDataSizeForNx;

        /// <summary>
        /// This field is readonly, unlike the fields above, to match its get-only property.
        /// </summary>
        private readonly uint baudRateChangeDelay;
        private IProtocolShareSettings shareSettings;

        // Properties
        public uint ConnectingTimeout
        {
            get
            {
                return this.connectingTimeout;
            }

            // Only the constructor calls this private setter, and the same holds for every setter
            // below.
            private set
            {
                this.connectingTimeout = value;
            }
        }

        public uint MessageTimeout
        {
            get
            {
                return this.messageTimeout;
            }

            private set
            {
                this.messageTimeout = value;
            }
        }

        public uint ResendTimeout
        {
            get
            {
                return this.resendTimeout;
            }

            private set
            {
                this.resendTimeout = value;
            }
        }

        public byte ResendCount
        {
            get
            {
                return this.resendCount;
            }

            private set
            {
                this.resendCount = value;
            }
        }


        public uint IdleDelay
        {
            get
            {
                return this.idleDelay;
            }

            private set
            {
                this.idleDelay = value;
            }
        }


        public uint TimerTick
        {
            get
            {
                return this.timerTick;
            }

            private set
            {
                this.timerTick = value;
            }
        }

        public uint MaxMessageDataSize
        {
            get
            {
                return this.maxMessageDataSize;
            }

            private set
            {
                this.maxMessageDataSize = value;
            }
        }

        public uint MaxBlockDataSize
        {
            get
            {
                return this.maxBlockDataSize;
            }

            private set
            {
                this.maxBlockDataSize = value;
            }
        }

        /// <summary>
        /// The property name keeps this spelling and returns maxBlockDataSizeForNx, whose default
        /// of 32 is smaller than the 512 for MaxBlockDataSize.
        /// </summary>
        public uint MaxBlockDataSizForNx
        {
            get
            {
                return this.maxBlockDataSizeForNx;
            }

            private set
            {
                this.maxBlockDataSizeForNx = value;
            }
        }

        /// <summary>
        /// Get-only, backed by the readonly field set in the constructor.
        /// </summary>
        public uint BaudRateChangeDelay
        {
            get
            {
                return this.baudRateChangeDelay;
            }
        }


        public IProtocolShareSettings ShareSettings
        {
            get
            {
                return this.shareSettings;
            }

            private set
            {
                this.shareSettings = value;
            }
        }
    }
}
