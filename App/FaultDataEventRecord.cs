/*
 * Exposes a fault-time snapshot of drive readings as typed properties over a byte buffer, starting
 * at offset. Each property reads from or writes to its own fixed byte position on every access,
 * passing isEncoded to EndianBitConverter; no value is cached in the object. Fields are packed
 * with no padding, so some start at odd positions. The seven flag properties decode single bits of
 * the MCStatus word and have no setters, so changing a flag means writing MCStatus.
 */
using System;
using GARDEZO.Core.Common.Fault;

namespace App {
    public class FaultDataEventRecord : ProtocolMessageBase, IFaultStructureDataEvent {
        /// <summary>
        /// Callers must supply a payload holding at least Length bytes from offset, or the
        /// accessors below would index past the array.
        /// </summary>
        internal FaultDataEventRecord(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// The record covers offset through offset+17, with the 2-byte UnitTemperature at offset+16
        /// as the last field.
        /// </summary>
        private const int Length = 18;

        public short FreqOut {
            get {
                return EndianBitConverter.ReadInt16(payload, offset, isEncoded);
            }
            set {
                EndianBitConverter.WriteInt16(payload, offset, value, isEncoded);
            }
        }

        /// <summary>
        /// This single byte shifts everything after it, so MotorCurrent starts at the odd position
        /// offset+3.
        /// </summary>
        public byte FreqFormat {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);
            }
        }

        public ushort MotorCurrent {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 3, value, isEncoded);
            }
        }

        public byte CurrentFormat {
            get {
                return EndianBitConverter.ReadByte(payload, offset + 5, isEncoded);
            }
            set {
                EndianBitConverter.WriteByte(payload, offset + 5, value, isEncoded);
            }
        }

        public ushort MotorVoltage {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 6, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 6, value, isEncoded);
            }
        }

        public short MotorPower {
            get {
                return EndianBitConverter.ReadInt16(payload, offset + 8, isEncoded);
            }
            set {
                EndianBitConverter.WriteInt16(payload, offset + 8, value, isEncoded);
            }
        }

        public short MotorTorque {
            get {
                return EndianBitConverter.ReadInt16(payload, offset + 10, isEncoded);
            }
            set {
                EndianBitConverter.WriteInt16(payload, offset + 10, value, isEncoded);
            }
        }

        /// <summary>
        /// The flag properties below use bits 0 to 6 of this word (Ready, Run, Direction, Fault,
        /// Warning, AtReference, ZeroSpeed); bits 7 to 15 are not exposed here.
        /// </summary>
        public ushort MCStatus {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 12, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 12, value, isEncoded);
            }
        }

        /// <summary>
        /// Convert.ToBoolean is true for any nonzero masked result; for example, MCStatus 0x0009
        /// gives Ready and Fault true and every other flag false.
        /// </summary>
        public bool Ready {

            get {
                return Convert.ToBoolean(MCStatus & 1);
            }
        }

        public bool Run {

            get {
                return Convert.ToBoolean(MCStatus & 2);
            }
        }

        public bool Direction {

            get {
                return Convert.ToBoolean(MCStatus & 4);
            }
        }

        public bool Fault {

            get {
                return Convert.ToBoolean(MCStatus & 8);
            }
        }

        public bool Warning {

            get {
                return Convert.ToBoolean(MCStatus & 16);
            }
        }

        public bool AtReference {

            get {
                return Convert.ToBoolean(MCStatus & 32);
            }
        }

        public bool ZeroSpeed {

            get {
                return Convert.ToBoolean(MCStatus & 64);
            }
        }

        /// <summary>
        /// The 2-byte field at offset+14 follows MCStatus directly.
        /// </summary>
        public ushort DCVoltage {
            get {
                return EndianBitConverter.ReadUInt16(payload, offset + 14, isEncoded);
            }
            set {
                EndianBitConverter.WriteUInt16(payload, offset + 14, value, isEncoded);
            }
        }

        /// <summary>
        /// This signed field allows values below zero and ends at offset+17, the last byte of the
        /// record.
        /// </summary>
        public short UnitTemperature {
            get {
                return EndianBitConverter.ReadInt16(payload, offset + 16, isEncoded);
            }
            set {
                EndianBitConverter.WriteInt16(payload, offset + 16, value, isEncoded);
            }
        }
    }
}
