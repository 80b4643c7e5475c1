/*
 * Mirrors a packed binary header field by field, laid out so it can be marshaled from raw bytes,
 * and builds a byte-swapped copy of it. ToNetworkOrder swaps the multi-byte fields of the copy.
 * The groups after Counters are swapped only when the swapped Length is above 92, above 118 or at
 * least 164, and are otherwise left at their defaults. Single bytes and byte arrays are carried
 * over unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// Pack = 1 removes padding, so each field follows the previous one directly and every fixed
    /// array below is inlined as eight elements.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct PacketHeader3
    {
        /// <summary>
        /// Size field; once swapped, it decides which optional groups ToNetworkOrder converts.
        /// </summary>
        public int Length;

        public int Sequence;

        public int Timestamp;

        public int Checksum;

        public int Offset;

        public int Limit;

        public int Flags;

        public ushort Version;

        public RegisterBlock Origin;

        public ushort Port;

        [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Payload;

        [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Counters;

        public ushort Extension;

        public int Identifier;

        public ushort Revision;

        public int Interval;

        public byte DataType;

        public byte Terminator;

        public RegisterBlock Destination;

        public int DeviceId;

        public ushort SoftwareVersion;

        public ushort HardwareVersion;

        public ushort ProductNumber;

        public ushort Variant;

        [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] StatusBytes;
        
        public ushort ConfigVersion;

        public ushort EntryCount;
        
        [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] EntryValues;

        [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] EntryTypes;
        
        public ushort Trailer;
        
        /// <summary>
        /// The checks below test the swapped Length, not the stored one: on a little-endian host,
        /// raw bytes 00 00 00 A4 load as 0xA4000000 and swap to 164, so every group is converted.
        /// </summary>
        public PacketHeader3 ToNetworkOrder()
        {
            PacketHeader3 result = default(PacketHeader3);
            result.Length = ByteOrder.Swap(Length);
            result.Sequence = ByteOrder.Swap(Sequence);
            result.Timestamp = ByteOrder.Swap(Timestamp);
            result.Checksum = ByteOrder.Swap(Checksum);
            result.Offset = ByteOrder.Swap(Offset);
            result.Limit = ByteOrder.Swap(Limit);
            result.Flags = ByteOrder.Swap(Flags);
            result.Version = ByteOrder.Swap(Version);
            // ConvertAll works in place, so this instance's array is swapped too and both structs
            // share it afterwards.
            result.Origin.Values = ByteOrder.ConvertAll(Origin.Values, value => ByteOrder.Swap(value));
            result.Port = ByteOrder.Swap(Port);
            result.Extension = ByteOrder.Swap(Extension);
            result.Identifier = ByteOrder.Swap(Identifier);
            result.Revision = ByteOrder.Swap(Revision);
            result.Interval = ByteOrder.Swap(Interval);
            result.Terminator = this.Terminator;                 
            result.DataType = this.DataType;
            // Bytes need no swapping, so the array reference is shared as is.
            result.Payload = this.Payload;            
            result.Counters = ByteOrder.ConvertAll(Counters, value => ByteOrder.Swap(value));
            // Below this length DeviceId and the version fields of the copy stay zero.
            if (result.Length > 92)
            {
                result.Destination.Values = ByteOrder.ConvertAll(Destination.Values, value => ByteOrder.Swap(value));                
                result.DeviceId = ByteOrder.Swap(DeviceId);
                result.SoftwareVersion = ByteOrder.Swap(SoftwareVersion);
                result.HardwareVersion = ByteOrder.Swap(HardwareVersion);
                result.ProductNumber = ByteOrder.Swap(ProductNumber);
                result.Variant = ByteOrder.Swap(Variant);
            }
            if (result.Length > 118)
            {
                result.ConfigVersion = ByteOrder.Swap(ConfigVersion);
            }
            result.StatusBytes = this.StatusBytes;
            // This check is inclusive, unlike the two above; shorter headers leave EntryCount zero
            // and EntryValues and EntryTypes null in the copy.
            if (result.Length >= 164)
            {
                result.EntryCount = ByteOrder.Swap(EntryCount);
                result.EntryValues = ByteOrder.ConvertAll(EntryValues, value => ByteOrder.Swap(value));
                result.EntryTypes = this.EntryTypes;
                result.Trailer = ByteOrder.Swap(Trailer);
            }
            return result;
        }
    }
}
