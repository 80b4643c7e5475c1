#region

using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Wizard;
using Wizard = GARDEZO.Core.Transport.DDCP.Wizard;

#endregion

namespace App
{
    /// <summary>
    ///     Response class for describe wizard page command
    /// </summary>
    public class DescribeWizardPageResponse : ProtocolMessageBase, IDescribeWizardPageResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DescribeWizardPageResponse" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        internal DescribeWizardPageResponse(byte[] response = null, int offset = 0, bool containsCommand = true)
            : base(response, offset, containsCommand)
        {
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DescribeWizardPageResponse" /> is ok.
        /// </summary>
        /// <value>
        ///     <c>true</c> if ok; otherwise, <c>false</c>.
        /// </value>
        public bool Ok => payload.Length > 1;

        /// <summary>
        ///     Gets the error code.
        /// </summary>
        /// <value>
        ///     The error code.
        /// </value>
        public ParameterError ErrorCode
            => !Ok ? (ParameterError) EndianBitConverter.ReadByte(payload, offset, isEncoded) : ParameterError.NoError;

        /// <summary>
        ///     Gets the status of the dialog.
        /// </summary>
        /// <value>
        ///     The status.
        /// </value>
        public byte Status => EndianBitConverter.ReadByte(payload, offset, isEncoded);

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DescribeWizardPageResponse" /> is running.
        /// </summary>
        /// <value>
        ///     <c>true</c> if running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning => Ok && Convert.ToBoolean(Status & 1);

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DescribeWizardPageResponse" /> is main wizard.
        /// </summary>
        /// <value>
        ///     <c>true</c> if main wizard; otherwise, <c>false</c>.
        /// </value>
        public bool IsMainWizard => Ok && Convert.ToBoolean((Status & 2) >> 1);

        /// <summary>
        ///     Gets a value indicating whether this <see cref="DescribeWizardPageResponse" /> is mini wizard.
        /// </summary>
        /// <value>
        ///     <c>true</c> if mini wizard; otherwise, <c>false</c>.
        /// </value>
        public bool IsMiniWizard => Ok && Convert.ToBoolean((Status & 4) >> 2);

        /// <summary>
        ///     Gets the type of the screen.
        /// </summary>
        /// <value>
        ///     The type of the screen.
        /// </value>
        public ScreenType? ScreenType
            =>
                IsRunning && !IsMiniWizard
                    ? (ScreenType) EndianBitConverter.ReadByte(payload, offset + 1, isEncoded)
                    : (ScreenType?) null;

        /// <summary>
        ///     Gets the type of the language file.
        /// </summary>
        /// <value>
        ///     The type of the language file.
        /// </value>
        public LanguageFileType? LanguageFileType
            => IsRunning && ScreenType == Wizard.ScreenType.Overlay
                ? (LanguageFileType) EndianBitConverter.ReadByte(payload, offset + 2, isEncoded)
                : (LanguageFileType?) null;

        /// <summary>
        ///     Gets the text id.
        /// </summary>
        /// <value>
        ///     The text id.
        /// </value>
        public ushort? TextId
            =>
                IsRunning && ScreenType == Wizard.ScreenType.Overlay
                    ? EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded)
                    : (ushort?) null;

        /// <summary>
        ///     Gets the help id.
        /// </summary>
        /// <value>
        ///     The help id.
        /// </value>
        public ushort? HelpId
            =>
                IsRunning && ScreenType == Wizard.ScreenType.Overlay
                    ? EndianBitConverter.ReadUInt16(payload, offset + 5, isEncoded)
                    : (ushort?) null;

        /// <summary>
        ///     Gets the command parameter response.
        /// </summary>
        /// <value>
        ///     The command parameter response.
        /// </value>
        public ICommandParameterResponse CommandParameterResponse
        {
            get
            {
                // IsMiniWizard already requires Ok, so an error reply (payload of one byte or
                // less) returns null before offset + 1 is read.
                if (!IsMiniWizard)
                    return null;
                CommandParameterResponseRecord childResponse = null;
                // In mini-wizard mode the byte after the status holds a dialog state rather than a
                // screen kind, which is why ScreenType returns null whenever IsMiniWizard is set.
                switch ((DialogState) EndianBitConverter.ReadByte(payload, offset + 1, isEncoded))
                {
                    case DialogState.ScreenAction:
                        // Each sub-response is handed offset + 1, so its own data starts at the
                        // dialog state byte rather than after it.
                        childResponse = new ParameterOffsetsResponse(payload, offset + 1, isEncoded);
                        break;
                    case DialogState.ScreenOverlay:
                        childResponse = new ParameterStepsResponse(payload, offset + 1, isEncoded);
                        break;
                    case DialogState.ScreenProgress:
                        childResponse = new ParameterDetailInfoResponse(payload, offset + 1, isEncoded);
                        break;
                    case DialogState.ScreenAborted:
                        childResponse = new ParameterBoundsResponse(payload, offset + 1, isEncoded);
                        break;
                    case DialogState.ScreenPidAuto5:
                        childResponse = new ParameterExtendedInfoResponse(payload, offset + 1, isEncoded);
                        break;
                }
                // A dialog state that matches no case leaves childResponse null, so callers get
                // null both for non-mini pages and for unrecognised states.
                return childResponse;
            }
        }

        /// <summary>
        ///     Gets the parameters.
        /// </summary>
        /// <value>
        ///     The parameters.
        /// </value>
        public IList<IWizardPageParameter> Parameters
        {
            get
            {
                // && binds tighter than ||, so this returns null when the wizard is not running,
                // when it is a mini wizard, or when the screen kind is neither one- nor
                // two-element. Overlay pages therefore get null, and their data is exposed through
                // TextId and HelpId instead.
                if (!IsRunning || IsMiniWizard || ScreenType != Wizard.ScreenType.OneElementScreen && ScreenType != Wizard.ScreenType.TwoElementScreen)
                    return null;
                // The first parameter starts at offset + 2, after the status byte and the screen
                // kind byte.
                var _params = new List<IWizardPageParameter>
                {
                    new WizardPageParameter(payload, offset + 2, isEncoded)
                };
                if (ScreenType == Wizard.ScreenType.TwoElementScreen)
                    _params.Add(new WizardPageParameter(payload, offset + 2 + _params[0].Length, isEncoded));
                // The list only ever holds one entry for a one-element screen and two for a
                // two-element screen. Each call parses the payload again and builds a new list.
                return _params;
            }
        }
    }
}
