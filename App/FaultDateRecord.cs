/*
 * Exposes a 10-byte calendar timestamp in payload, starting at offset, as typed properties. It
 * holds a 2-byte year, single bytes for month, day, hour, minute and second, a 2-byte millisecond
 * and one reserved byte. Each access goes straight to the buffer through EndianBitConverter with
 * isEncoded, and values are stored as given with no range check.
 */
using GARDEZO.Core.Common.Fault;

namespace App {
    public class FaultDateRecord : ProtocolMessageBase, IFaultStructureDate {
        internal FaultDateRecord(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// The 10 bytes add up as year 2, five single bytes 5, millisecond 2 and reserved 1.
        /// </summary>
        private const int Length = 10;

        public ushort Year {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded);
            }
        }

        public byte Month {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);
            }
        }

        public byte Day {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded);
            }
        }

        public byte Hour {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 4, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 4, value, isEncoded);
            }
        }

        public byte Minute {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 5, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 5, value, isEncoded);
            }
        }

        public byte Second {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 6, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 6, value, isEncoded);
            }
        }

        /// <summary>
        /// This field starts at the odd position offset+7, right after Second, because fields are
        /// packed with no padding.
        /// </summary>
        public ushort Millisecond {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 7, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 7, value, isEncoded);
            }
        }

        /// <summary>
        /// The last byte of the record sits at offset+9; it is read and written like any other
        /// field.
        /// </summary>
        public byte Reserved {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 9, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 9, value, isEncoded);
            }
        }
    }
}
