/*
 * Exposes datalogger settings as typed properties that read and write fixed offsets in the base
 * class's payload, passing isEncoded to each EndianBitConverter call. The datalogger type given to
 * the constructor decides which field is live. NXLong uses a one-byte log length at 0x3B, and
 * other types use a two-byte trigger position at 0x3A; the field that is not live reads as 0 and
 * ignores writes. Mode and SettingsStored share one 16-bit flags word at 0x3E. Operator type,
 * overwrite and disk return fixed values, and their setters throw NotSupportedException.
 */
using System;

using GARDEZO.Core.Datalogger;

namespace App
{
    public class DataloggerConfig2 : ProtocolMessageBase, IDataloggerConfig
    {
        private readonly DataloggerType dataloggerType;

        public DataloggerConfig2(DataloggerType dataloggerType, byte[] payload = null, int offset = 0, bool isEncoded = false)
            : base(payload, offset, isEncoded)
        {
            this.dataloggerType = dataloggerType;
        }

        public ushort SampleRate
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 0x36, isEncoded); }
            set { Buffer.BlockCopy(EndianBitConverter.GetBytes(value, isEncoded), 0, payload, offset + 0x36, 2); }
        }
        public OperatorType? OperatorType
        { 
            get { return null; }
            set { throw new NotSupportedException("System does not support this Setting"); }
        }
        public byte TriggerPosition 
        {
            // The 16-bit value is cast to byte, so only its low 8 bits survive; for example, 300
            // reads as 44.
            get { return (byte)(dataloggerType == DataloggerType.NXLong ? 0 : EndianBitConverter.ReadInt16(payload, offset + 0x3A, isEncoded)); }
            set
            {
                if (dataloggerType != DataloggerType.NXLong)
                    Buffer.BlockCopy(EndianBitConverter.GetBytes((short)value, isEncoded), 0, payload, offset + 0x3A, 2);
            }
        }      
        public byte LogLength   
        {
            get { return (byte)(dataloggerType == DataloggerType.NXLong ? EndianBitConverter.ReadByte(payload, offset + 0x3B, isEncoded) : 0); }
            set
            {
                if (dataloggerType == DataloggerType.NXLong)
                    Buffer.BlockCopy(EndianBitConverter.GetBytes(value, isEncoded), 0, payload, offset + 0x3B, 1); 
            }
        }

        public TriggerMode Mode 
        {
            // Bit 1 of the flags word selects the mode: 0x0002 or 0x0003 gives Auto, and 0x0000 or
            // 0x0001 gives Single.
            get { return (EndianBitConverter.ReadUInt16(payload, offset + 0x3E, isEncoded) & (ushort)2) == (ushort)2 ? TriggerMode.Auto : TriggerMode.Single; }
            set
            {
                // The setter reads, modifies and writes back the word so that bit 0
                // (SettingsStored) is kept; for example, 0x0003 set to Single becomes 0x0001.
                ushort states = EndianBitConverter.ReadUInt16(payload, offset + 0x3E, isEncoded);
                if (value == TriggerMode.Auto)
                    states |= 2;
                else
                    states &= 0xFFFD;
                Buffer.BlockCopy(EndianBitConverter.GetBytes(states, isEncoded), 0, payload, offset + 0x3E, 2);
            }
        }
        public SettingsStored SettingsStored   
        {
            get { return (EndianBitConverter.ReadInt16(payload, offset + 0x3E, isEncoded) & (ushort)1) != (ushort)1 ? SettingsStored.NotStored : SettingsStored.Stored; }
            set
            {
                // Same read-modify-write as Mode, changing only bit 0 so that bit 1 (Mode) is
                // kept; for example, 0x0003 set to NotStored becomes 0x0002.
                ushort states = EndianBitConverter.ReadUInt16(payload, offset + 0x3E, isEncoded);
                if (value == SettingsStored.Stored)
                    states |= 1;
                else
                    states &= 0xFFFE;
                Buffer.BlockCopy(EndianBitConverter.GetBytes(states, isEncoded), 0, payload, offset + 0x3E, 2);
            }
        }
        public OverWriteType OverWrite 
        {
            get { return OverWriteType.Yes; }
            set { throw new NotSupportedException("System does not support this Setting"); }
        }

        public MemoryType Disk 
        {
            // Derived from the datalogger type alone, not from the payload.
            get { return dataloggerType == DataloggerType.NXLong ? MemoryType.Flash : MemoryType.RAM; }
            set { throw new NotSupportedException("System does not support this Setting"); }
        }
    }
}
