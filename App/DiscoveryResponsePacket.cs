/*
 * Parses a received discovery response laid out as a chain of variable-length fields that starts
 * after the version bytes at the base offset. Each field opens with a two-byte header whose second
 * byte is the field's length. So each offset property is the previous field's start plus its
 * length plus that header, and every access recomputes the chain from the id field forward.
 * Reading a late field such as Description therefore depends on every earlier length byte, and one
 * wrong length shifts all fields after it. The constructor parses nothing; each property reads the
 * payload when it is called.
 */
using System;
using System.Text;

namespace App
{
    public class DiscoveryResponsePacket : PacketHeader
    {
        private const int FieldHeaderSize = 2;

        /// <summary>
        /// The received bytes and length go to the base class, which supplies the payload, offset
        /// and isEncoded used below.
        /// </summary>
        public DiscoveryResponsePacket(byte[] data, int length = 0, bool releaseBuffer = false)
            : base(MenuItemKind.Numeric, data, length, releaseBuffer, false)
        {
        }

        /// <summary>
        /// Worked example: with offset 0 and Version2 at 2, the id field starts at 12, its length
        /// byte is at 13 and its bytes begin at 14; with IdLength 16 the extra-data field then
        /// starts at 12 + 16 + 2 = 30.
        /// </summary>
        private int IdFieldOffset
        {
            get { return offset + 8 + Version2 + FieldHeaderSize; }
        }

        private int ExtraDataFieldOffset
        {
            get { return IdFieldOffset + IdLength + FieldHeaderSize; }
        }

        private int ReservedDataFieldOffset
        {
            get { return ExtraDataFieldOffset + ExtraDataLength + FieldHeaderSize; }
        }

        /// <summary>
        /// The contents of this field are never read; only its length is used to step over it to
        /// the MAC field.
        /// </summary>
        private int SkippedFieldOffset
        {
            get { return ReservedDataFieldOffset + ReservedDataLength + FieldHeaderSize; }
        }

        private int MacFieldOffset
        {
            get { return SkippedFieldOffset + SkippedFieldLength + FieldHeaderSize; }
        }

        private int IpFieldOffset
        {
            get { return MacFieldOffset + MacLength + FieldHeaderSize; }
        }

        private int HostNameFieldOffset
        {
            get { return IpFieldOffset + IpLength + FieldHeaderSize; }
        }

        private int DeviceModelFieldOffset
        {
            get { return HostNameFieldOffset + HostNameLength + FieldHeaderSize; }
        }

        private int DeviceNameFieldOffset
        {
            get { return DeviceModelFieldOffset + DeviceModelLength + FieldHeaderSize; }
        }

        private int StatusFieldOffset
        {
            get { return DeviceNameFieldOffset + DeviceNameLength + FieldHeaderSize; }
        }

        private int DescriptionFieldOffset
        {
            get { return StatusFieldOffset + StatusLength + FieldHeaderSize; }
        }

        private byte Version2
        {
            get { return payload[offset + 8 + 1]; }
        }

        internal override ushort Version
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 8 + 2, true); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 8 + 2, value, true); }
        }

        /// <summary>
        /// Length bytes are single bytes, so each field holds at most 255 bytes.
        /// </summary>
        private byte IdLength
        {
            get { return payload[IdFieldOffset + 1]; }
        }

        /// <summary>
        /// The id bytes go to the Guid constructor as they are, so IdLength has to be 16 for a read
        /// to succeed. The setter writes IdLength bytes back over the same region, leaving the
        /// field layout unchanged.
        /// </summary>
        internal override Guid SessionId
        {
            get { return new Guid(EndianBitConverter.GetSubArray(payload, IdFieldOffset + FieldHeaderSize, IdLength)); }
            set { EndianBitConverter.WriteBytes(payload, IdFieldOffset + FieldHeaderSize, value.ToByteArray(), 0, IdLength); }
        }

        private byte ExtraDataLength
        {
            get { return payload[ExtraDataFieldOffset + 1]; }
        }

        internal byte[] ExtraData
        {
            get { return EndianBitConverter.GetSubArray(payload, ExtraDataFieldOffset + FieldHeaderSize, ExtraDataLength); }
        }

        private byte ReservedDataLength
        {
            get { return payload[ReservedDataFieldOffset + 1]; }
        }

        internal byte[] ReservedData
        {
            get { return EndianBitConverter.GetSubArray(payload, ReservedDataFieldOffset + FieldHeaderSize, ReservedDataLength); }
        }

        private byte SkippedFieldLength
        {
            get { return payload[SkippedFieldOffset + 1]; }
        }

        private byte MacLength
        {
            get { return payload[MacFieldOffset + 1]; }
        }

        private byte[] MacBytes
        {
            get { return EndianBitConverter.GetSubArray(payload, MacFieldOffset + FieldHeaderSize, MacLength); }
        }

        internal string Mac
        {
            get { return GetMacAddressString(MacBytes); }
        }

        private byte IpLength
        {
            get { return payload[IpFieldOffset + 1]; }
        }

        private byte[] IpBytes
        {
            get { return EndianBitConverter.GetSubArray(payload, IpFieldOffset + FieldHeaderSize, IpLength); }
        }

        internal string Ip
        {
            get { return GetIpAddressString(IpBytes); }
        }

        private byte HostNameLength
        {
            get { return payload[HostNameFieldOffset + 1]; }
        }

        private byte[] HostNameBytes
        {
            get { return EndianBitConverter.GetSubArray(payload, HostNameFieldOffset + FieldHeaderSize, HostNameLength); }
        }

        /// <summary>
        /// Read as a C string limited to the field length.
        /// </summary>
        internal string HostName
        {
            get { return EndianBitConverter.ReadCString(HostNameBytes); }
        }

        private byte DeviceModelLength
        {
            get { return payload[DeviceModelFieldOffset + 1]; }
        }

        private byte[] DeviceModelBytes
        {
            get { return EndianBitConverter.GetSubArray(payload, DeviceModelFieldOffset + FieldHeaderSize, DeviceModelLength); }
        }

        internal string DeviceModel
        {
            get { return EndianBitConverter.ReadCString(DeviceModelBytes); }
        }

        private byte DeviceNameLength
        {
            get { return payload[DeviceNameFieldOffset + 1]; }
        }

        /// <summary>
        /// Read as a C string limited to the field length, like the host name and device model;
        /// the description uses dotted-decimal formatting.
        /// </summary>
        internal string DeviceName
        {
            // Unlike HostName and DeviceModel, this reads the C string straight from the payload
            // at the field's position instead of from a sub-array.
            get { return EndianBitConverter.ReadCString(payload, DeviceNameFieldOffset + FieldHeaderSize, DeviceNameLength); }
        }

        private byte StatusLength
        {
            get { return payload[StatusFieldOffset + 1]; }
        }

        internal byte Status
        {
            // Only the first byte of the status field is read, whatever StatusLength says, and
            // isEncoded from the base is passed through to the read.
            get { return EndianBitConverter.ReadByte(payload, StatusFieldOffset + FieldHeaderSize, isEncoded); }
        }

        private byte DescriptionLength
        {
            get { return payload[DescriptionFieldOffset + 1]; }
        }

        private byte[] DescriptionBytes
        {
            get { return EndianBitConverter.GetSubArray(payload, DescriptionFieldOffset + FieldHeaderSize, DescriptionLength); }
        }

        internal string Description
        {
            get { return GetIpAddressString(DescriptionBytes); }
        }

        private string GetIpAddressString(byte[] ipAddress)
        {
            var value = new StringBuilder();

            foreach (var byteValue in ipAddress)
            {
                value.Append(string.Format("{0}.", byteValue));
            }

            return value.ToString().Trim('.');
        }

        /// <summary>
        /// Uses the same pattern with two-digit uppercase hex and colons, so bytes 0, 26, 255 give
        /// "00:1A:FF".
        /// </summary>
        private string GetMacAddressString(byte[] macAddress)
        {
            var value = new StringBuilder();

            foreach (var byteValue in macAddress)
            {
                value.Append(string.Format("{0:X2}:", byteValue));
            }

            return value.ToString().Trim(':');
        }
    }
}
