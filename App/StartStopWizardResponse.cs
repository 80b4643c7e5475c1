#region

using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Wizard;

#endregion

namespace App
{
    /// <summary>
    ///     Response wrapper class for start and stop wizard commands.
    ///     This class is shared for those commands.
    /// </summary>
    public class StartStopWizardResponse : ProtocolMessageBase, IStartStopWizardResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="StartStopWizardResponse" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        internal StartStopWizardResponse(byte[] response = null, int offset = 0, bool containsCommand = true)
            : base(response, offset, containsCommand)
        {
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="StartStopWizardResponse" /> is ok.
        /// </summary>
        /// <value>
        ///     <c>true</c> if ok; otherwise, <c>false</c>.
        /// </value>
        public bool Ok => EndianBitConverter.ReadByte(payload, offset, isEncoded) == 6;

        /// <summary>
        ///     Gets the error code.
        /// </summary>
        /// <value>
        ///     The error code.
        /// </value>
        public WizardStatus ErrorCode
            => !Ok ? (WizardStatus) EndianBitConverter.ReadByte(payload, offset + 1, isEncoded) : WizardStatus.FileOk;

        /// <summary>
        ///     Gets the text id.
        /// </summary>
        /// <value>
        ///     The text id.
        /// </value>
        public ushort? TextId
            => payload.Length > offset + (Ok ? 1 : 2)
                ? EndianBitConverter.ReadUInt16(payload, offset + (Ok ? 1 : 2), isEncoded)
                : (ushort?) null;

        /// <summary>
        ///     Gets the help id.
        /// </summary>
        /// <value>
        ///     The help id.
        /// </value>
        public ushort? HelpId
            => payload.Length > offset + (Ok ? 3 : 4)
                ? EndianBitConverter.ReadUInt16(payload, offset + (Ok ? 3 : 4), isEncoded)
                : (ushort?) null;
    }
}
