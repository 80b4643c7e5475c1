/*
 * Decodes one six-byte choice of a choice-list parameter: a 32-bit value at the entry start, then
 * a 16-bit text id at +4, both read on demand in the buffer's byte order.
 */
using System;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    public class WizardPageParameterChoice : ProtocolMessageBase, IWizardPageParameterChoice
    {
        internal WizardPageParameterChoice(byte[] Data = null, int offset = 0, bool isLittleEndian = true) : base(Data, offset, isLittleEndian) { }
        /// <summary>
        /// i_pc_value
        /// </summary>
        public Int32 Value => EndianBitConverter.ReadInt32(payload, offset + 0, isEncoded);
        /// <summary>
        /// w_pc_text_id
        /// </summary>
        public UInt16 TextId => EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);
    }
}
