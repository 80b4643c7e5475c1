/*
 * Builds the fixed 36-byte discovery request that UdpDiscoveryProtocol multicasts. The constructor
 * gets a zeroed buffer through the base class and fills it through the properties, which read and
 * write fixed offsets in the payload. The id block floats after the version fields, and its
 * position comes from the Version2 byte, so that byte has to be set before anything in the id
 * block.
 */
using System;

namespace App
{
    public class DiscoveryRequestPacket : PacketHeader
    {
        private const int PacketSize = 36;
        private const int MacAddressSize = 6;
        private const int TypeOffset = 14;
        private const int Version2Offset = 15;
        private const int VersionOffset = 16;

        // Used to create new packet
        public DiscoveryRequestPacket(byte[] macAddress = null, bool isEncoded = false)
            : base(MenuItemKind.Text, new byte[PacketSize], 0, isEncoded, true)
        {
            // A null MAC or one shorter than six bytes is replaced by six 0xFF bytes; a longer one
            // is written only as its first six bytes.
            Mac = macAddress != null && macAddress.Length >= MacAddressSize
                ? macAddress
                : new byte[] { 255, 255, 255, 255, 255, 255 };

            Version2 = 2;
            Type = ModuleStatus.Paused;
            Version = 2;
            IdLength = 16;
            IdType = ModuleStatus.Stopped;
            SessionId = Guid.NewGuid();
        }

        /// <summary>
        /// With Version2 at 2 this is 18: IdType sits at 18, IdLength at 19 and the 16 id bytes at
        /// 20 to 35, which ends exactly at PacketSize.
        /// </summary>
        private int IdFieldOffset
        {
            get { return VersionOffset + Version2; }
        }

        internal byte[] Mac
        {
            get { return EndianBitConverter.GetSubArray(payload, 8, MacAddressSize); }
            set { EndianBitConverter.WriteBytes(payload, 8, value, 0, MacAddressSize); }
        }

        internal ModuleStatus Type
        {
            get { return (ModuleStatus)payload[TypeOffset]; }
            set { payload[TypeOffset] = Convert.ToByte(value); }
        }

        public byte Version2
        {
            get { return payload[Version2Offset]; }
            set { payload[Version2Offset] = value; }
        }

        internal sealed override ushort Version
        {
            get { return EndianBitConverter.ReadUInt16(payload, VersionOffset, true); }
            set { EndianBitConverter.WriteUInt16(payload, VersionOffset, value, true); }
        }

        private ModuleStatus IdType
        {
            get { return (ModuleStatus)payload[IdFieldOffset]; }
            set { payload[IdFieldOffset] = Convert.ToByte(value); }
        }

        public byte IdLength
        {
            get { return payload[IdFieldOffset + 1]; }
            set { payload[IdFieldOffset + 1] = value; }
        }

        internal sealed override Guid SessionId
        {
            get { return new Guid(EndianBitConverter.GetSubArray(payload, IdFieldOffset + 2, IdLength)); }
            set { EndianBitConverter.WriteBytes(payload, IdFieldOffset + 2, value.ToByteArray(), 0, 0); }
        }
    }
}
