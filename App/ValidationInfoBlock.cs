/*
 * Holds a 336-byte validation record in a payload array: two 32-byte text fields, a 64-bit
 * Unix-seconds time stamp, two 128-byte comments and a one-byte validation marker. The text fields
 * go through ReadCString and WriteString without the isEncoded flag, while the numeric fields pass
 * it. Clear sets the time stamp to a fixed value, drops the validated marker and empties three of
 * the text fields.
 */
using GARDEZO.Core.Safety.Container;
using System;

namespace App
{
    public class ValidationInfoBlock : ProtocolMessageBase, IValidationInformation
    {
        internal ValidationInfoBlock(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        #region const

        /// <summary>
        /// IsValidated is true only when the marker byte equals exactly 100; any other stored
        /// value, including 1, reads as not validated.
        /// </summary>
        private const byte ValidationOK = 100;
        internal const int BlockSize = 336;
        #endregion

        #region private Fields

        /// <summary>
        /// The marker sits at offset + 328, right after VerificationComment ends at offset + 327;
        /// bytes 329 to 335 of the block are not read by any property here.
        /// </summary>
        private byte mByValidationChecked
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 328, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 328, value, isEncoded);
            }
        }

        internal int BaseOffset
        {
            get
            {
                return offset;
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Get or set the Operator Name
        /// </summary>
        public string OperatorName
        {
            get
            {
                return EndianBitConverter.ReadCString(payload, offset, 32);
            }
            set
            {
                // Each text field has a fixed byte width passed as the length, 32 here, and the
                // next field starts right after it at offset + 32.
                EndianBitConverter.WriteString(payload, offset, value, 32, true);
            }
        }

        /// <summary>
        /// Get or set the Company Name
        /// </summary>
        public string CompanyName
        {
            get
            {
                return EndianBitConverter.ReadCString(payload, offset + 32, 32);
            }
            set
            {
                EndianBitConverter.WriteString(payload, offset + 32, value, 32, true);
            }
        }

        /// <summary>
        /// Get or set the TimeStamp
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                // The 8 bytes at offset + 64 hold a seconds count that UnixTime converts to and
                // from DateTime; they sit between CompanyName and ValidationComment at offset +
                // 72.
                return UnixTime.FromUnixSecondsLong(EndianBitConverter.ReadUInt64(payload, offset + 64, isEncoded));
            }
            set
            {
                EndianBitConverter.WriteUInt64(payload, offset + 64, UnixTime.ToUnixSecondsLong(value), isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Validation Comment
        /// </summary>
        public string ValidationComment
        {
            get
            {
                return EndianBitConverter.ReadCString(payload, offset + 72, 128);
            }
            set
            {
                EndianBitConverter.WriteString(payload, offset + 72, value, 128, true);
            }
        }

        /// <summary>
        /// Get or set the Verification Comment
        /// </summary>
        public string VerificationComment
        {
            get
            {
                return EndianBitConverter.ReadCString(payload, offset + 200, 128);
            }
            set
            {
                EndianBitConverter.WriteString(payload, offset + 200, value, 128, true);
            }
        }

        public bool IsValidated
        {
            get
            {
                return mByValidationChecked == ValidationOK;
            }
            set
            {
                // Writing true stores 100 and writing false stores 0, so a value set here is
                // always one the getter recognises.
                this.mByValidationChecked = (value == true) ? ValidationOK : (byte)0;
            }
        }

        #endregion

        /// <summary>
        /// To clear time stamp
        /// </summary>
        private void ClearTimeStamp()
        {
            // Writes a fixed Unix-seconds constant rather than zero, then resets the marker, so a
            // cleared record never reports itself as validated.
            TimeStamp = UnixTime.FromUnixSeconds(1420070400u);
            IsValidated = false;
        }

        /// <summary>
        /// To clear all validation informations
        /// </summary>
        public void Clear()
        {
            // ClearTimeStamp runs first and also resets IsValidated before the operator, company
            // and validation comment text are blanked.
            ClearTimeStamp();
            OperatorName = string.Empty;
            CompanyName = string.Empty;
            ValidationComment = string.Empty;
        }
    }
}
