using GARDEZO.Core.Safety.Container;

namespace App
{
    using GARDEZO.Core.Safety.Container;

    /// <summary>
    /// Provides the channel a and b values for a given input mode.
    /// </summary>
    public class DualInputMode : ProtocolMessageBase, IInputMode
    {
        internal DualInputMode(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
            this.InputChannelA = new InputChannel(payload, offset, isEncoded);
            this.InputChannelB = new InputChannel(payload, offset + InputChannel.ByteLength, isEncoded);
        }

        /// <summary>
        /// One mode always pairs exactly two channels, A and B. The explicit interface members map
        /// IInputMode.A and IInputMode.B to them.
        /// </summary>
        internal const int ChannelCount = 2;

        #region Properties

        /// <summary>
        /// The a value.
        /// </summary>
        public IInputChannel InputChannelA { get; private set; }

        /// <summary>
        /// The b value.
        /// </summary>
        public IInputChannel InputChannelB { get; private set; }

        IInputChannel IInputMode.A
        {
            get
            {
                return this.InputChannelA;
            }
        }

        IInputChannel IInputMode.B
        {
            get
            {
                return this.InputChannelB;
            }
        }

        #endregion
    }
}
