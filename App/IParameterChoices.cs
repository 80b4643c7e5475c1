/*
 * Decodes visibility bitmaps for parameter choices from a byte buffer and answers whether a
 * numbered choice is shown. ParameterChoices holds one bitmap record per array index and passes
 * each query to the record at that index. That record reads its marker, count and bitmap bytes
 * from the buffer on every access.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
   

    public class ParameterChoiceBitmapRecord : ProtocolMessageBase
    {
        internal ParameterChoiceBitmapRecord(byte[] data = null, int startIndex = 0, bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        private int BitmapLength
        {
            // One bit per choice, rounded up to whole bytes; 10 choices need 2 bytes.
            get { return (int) Math.Ceiling(ChoiceCount/8.0); }
        }

        internal int EncodedLength
        {
            get
            {
                // A marker of 0xFF means a count byte and the bitmap follow; any other marker
                // makes the record a single byte long.
                if (ExtensionMarker == 0xFF) return 1 + 1 + BitmapLength;
                return 1;
            }
        }

        public byte ExtensionMarker
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        public byte ChoiceCount
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); }
        }

        public byte[] Bitmap
        {
            get { return EndianBitConverter.GetSubArray(payload, offset + 1 + 1, BitmapLength); }
        }

        public bool IsVisible(ushort choiceNumber)
        {
            // The byte holding the choice is choiceNumber / 8, and the bit inside it is
            // choiceNumber % 8.
            var index = (int) Math.Floor(choiceNumber/8.0);
            var array = new System.Collections.BitArray(new[] {Bitmap[index]});
            // BitArray numbers bits from the least significant, so the reversal makes position 0
            // the most significant bit; choice 10 reads byte 1, position 2, which is the bit with
            // value 0x20.
            ReverseBits(ref array);
            return array[choiceNumber%8];
        }

        private void ReverseBits(ref System.Collections.BitArray bits)
        {
            int nLength = bits.Length;
            int nRange = nLength/2;

            for (int i = 0; i < nRange; ++i)
            {
                bool b = bits[i];
                bits[i] = bits[nLength - i - 1];
                bits[nLength - i - 1] = b;
            }
        }
    }

    public class ParameterChoices : IParameterChoices
    {
        private readonly IList<ParameterChoiceBitmapRecord> bitmaps;

        public ParameterChoices(IList<ParameterChoiceBitmapRecord> choiceBitmaps)
        {
            bitmaps = choiceBitmaps;
        }

        /// <summary>
        ///     Checks whether a choice (value) needs to be shown
        /// </summary>
        public bool GetIsVisible(ushort choiceNumber, int arrayIndex = 0)
        {
            // arrayIndex picks which record's bitmap is asked; it defaults to the first.
            return bitmaps[arrayIndex].IsVisible(choiceNumber);
        }
    }
}
