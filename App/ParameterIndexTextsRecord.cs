using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class ParameterIndexTextsRecord : ProtocolMessageBase, IParameterIndexTexts
    {
        private readonly int textsLength;
        /// <summary>
        /// Stays at 1 unless the error code is 0xFF, so the record is then just that one byte.
        /// </summary>
        private readonly int headerLength = 1;
        private IList<IAdditionalText> additionalTexts;

        internal ParameterIndexTextsRecord(byte[] data = null, int startIndex = 0, bool isEncoded = false)
            : base(data, startIndex, isEncoded)
        {
            AdditionalTexts = new List<IAdditionalText>();
            // Only 0xFF means texts are present; 0x00 and 0x01 leave the list empty.
            if (ErrorCode != 0xFF) return;

            headerLength = 1 + 1;
            int num = 0;

            // Texts have variable length, so each offset is the sum of the lengths before it.
            for (int i = 0; i < NumberOfArrayIndices; i++)
            {
                var additionalText =
                    new AdditionalTextRecord(payload, offset + 1 + 1 + num,
                        isEncoded);
                // This running total must grow before the next text is read; it also becomes
                // textsLength.
                num += additionalText.EncodedLength;
                AdditionalTexts.Add(additionalText);
            }

            textsLength = num;
        }

        internal int EncodedLength
        {
            get { return headerLength + textsLength; }
        }

        /// <summary>
        ///     Examines whether the additional index is required for this parameter block and whether the additional array index
        ///     texts can be read.
        ///     Return value of this function: Additional array index text is required and available 0xFF
        ///     Additional array index text is required but not available 0x01
        ///     Additional array index text is not required0x00
        /// </summary>
        public byte ErrorCode
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        public byte NumberOfArrayIndices
        {
            // Any code other than 0xFF returns 0, because the count byte is not there.
            get { return ErrorCode == 0xFF ? EndianBitConverter.ReadByte(payload, offset + 1, isEncoded) : (byte) 0; }
        }

        /// <summary>
        ///     Additional array index texts
        /// </summary>
        public IList<IAdditionalText> AdditionalTexts
        {
            get { return additionalTexts; }
            private set { additionalTexts = value; }
        }
    }
}
