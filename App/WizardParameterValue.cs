/*
 * Decodes a parameter value reply: an error byte at the start, cast to ParameterError, then an
 * optional 32-bit value that is read only when bytes follow the error byte.
 */
using System;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    public class WizardParameterValue : ProtocolMessageBase, IWizardParameterValue
    {
        internal WizardParameterValue(byte[] Data = null, int offset = 0, bool isLittleEndian = true) : base(Data, offset, isLittleEndian) { }
        public GARDEZO.Core.Transport.DDCP.ParameterError ErrorCode => (GARDEZO.Core.Transport.DDCP.ParameterError)EndianBitConverter.ReadByte(payload, offset + 0, isEncoded);
        /// <summary>
        /// Null when the payload ends at the error byte; for example, offset 0 with a one-byte
        /// payload gives null.
        /// </summary>
        public Int32? Value { get { return (payload.Length <= (offset + 1)) ? default(Int32?) : EndianBitConverter.ReadInt32(payload, offset + 1, isEncoded); } }
    }
}
