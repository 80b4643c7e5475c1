using GARDEZO.Core.Safety.Container;

namespace App
{
    using GARDEZO.Core.Safety.Container;

    /// <summary>
    /// Provides the channel a and b values for a given output mode.
    /// </summary>
    public class DualOutputMode : ProtocolMessageBase, IOutputMode
    {
        internal DualOutputMode(byte[] payload = null, int offset = 0, bool isEncoded = false)
            : base(payload, offset, isEncoded)
        {
            this.OutputChannelA = new OutputChannel(payload, offset, isEncoded);
            this.OutputChannelB = new OutputChannel(payload, offset + OutputChannel.ByteLength, isEncoded);
        }

        /// <summary>
        /// As with the inputs, each output mode holds two channels. The setters are protected so
        /// that derived modes can assign the channels.
        /// </summary>
        internal const int ChannelCount = 2;

        #region Properties

        /// <summary>
        /// The a value.
        /// </summary>
        public IOutputChannel OutputChannelA { get; protected set; }

        /// <summary>
        /// The b value.
        /// </summary>
        public IOutputChannel OutputChannelB { get; protected set; }

        IOutputChannel IOutputMode.A
        {
            get
            {
                return this.OutputChannelA;
            }
        }

        IOutputChannel IOutputMode.B
        {
            get
            {
                return this.OutputChannelB;
            }
        }

        #endregion
    }
}
