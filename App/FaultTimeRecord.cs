/*
 * Exposes a 10-byte time record in payload, starting at offset, as five consecutive 2-byte
 * unsigned fields at offsets 0, 2, 4, 6 and 8. It has the same length as FaultDateRecord but no
 * month, and every field is 16 bits wide.
 */
using GARDEZO.Core.Common.Fault;

namespace App {
    public class FaultTimeRecord : ProtocolMessageBase, IFaultStructureTime {
        internal FaultTimeRecord(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// The five 2-byte fields take 5 × 2 = 10 bytes.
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

        /// <summary>
        /// As a ushort, this field holds values up to 65535, unlike the single-byte Day in
        /// FaultDateRecord.
        /// </summary>
        public ushort Day {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 2, value, isEncoded);
            }
        }

        public ushort Hour {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 4, value, isEncoded);
            }
        }

        public ushort Minute {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 6, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 6, value, isEncoded);
            }
        }

        public ushort Second {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 8, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 8, value, isEncoded);
            }
        }
    }
}
