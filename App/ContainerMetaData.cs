/*
 * Reads and writes the fields of a fixed 124-byte metadata block directly in a shared byte array,
 * starting at the offset given to the constructor. Each property computes its field's position as
 * offset plus the sizes of the fields before it, then calls EndianBitConverter for that one field,
 * so nothing is cached and every get reflects the current payload bytes. Numeric fields pass the
 * isEncoded flag to the converter, while the three text fields and the version bytes are handled
 * without it. Version and IsSealed are built on top of the raw VersionBytes and SealMark fields.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    using System;

    using GARDEZO.Core.Safety.Container;

    /// <summary>
    /// The container meta data.
    /// </summary>
    public class ContainerMetaData : ProtocolMessageBase, IContainerMetaData
    {
        /// <summary>
        /// Nothing is parsed or checked here; each property decodes its own field when it is
        /// accessed.
        /// </summary>
        internal ContainerMetaData(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        #region Constants

        /// <summary>
        /// The size of metadata.
        /// </summary>
        internal const int BlockSize = 124;

        /// <summary>
        /// The seal mark code. 
        /// If this value is set in the seal mark variable, the container has been sealed.
        /// </summary>
        private const byte SealMarkCode = 39;

        #endregion

        /// <summary>
        /// Exposes the block's starting position in the payload to other internal code; every field
        /// offset below is relative to it.
        /// </summary>
        internal int BaseOffset
        {
            get
            {
                return this.offset;
            }
        }

        /// <summary>
        /// The size of the last configuration data
        /// </summary>
        public ushort SizeOfConfData
        {
            get
            {
                // Bytes 0-1 of the block.
                return EndianBitConverter.ReadUInt16(
                        this.payload, this.offset, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload, this.offset, value, this.isEncoded);
            }
        }

        /// <summary>
        /// The size of the previous configuration data
        /// </summary>
        public ushort SizeOfConfData2
        {
            get
            {
                // Bytes 2-3, directly after SizeOfConfData.
                return EndianBitConverter.ReadUInt16(
                    this.payload, this.offset + 2, this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteUInt16(
                    this.payload, this.offset + 2, value, this.isEncoded);
            }
        }

        /// <summary>
        /// The type code.
        /// </summary>
        public string TypeCode
        {
            get
            {
                // Bytes 4-11 form an 8-byte text field; unlike the numeric fields, no isEncoded
                // flag is passed.
                return EndianBitConverter.ReadCString(
                    this.payload,
                    this.offset + 4,
                    8);
            }


            set
            {
                EndianBitConverter.WriteString(
                        this.payload,
                        this.offset + 4, 
                        value,
                        8,
                        true);
            }
        }

        /// <summary>
        /// The complete compression version.
        /// </summary>
        internal byte[] VersionBytes
        {
            get
            {
                // Bytes 12-15; Version decodes them, and the setter copies exactly four bytes
                // starting at index 0 of the given array.
                return EndianBitConverter.GetSubArray(
                    this.payload, this.offset + 4 + 8, 4);
            }

            set
            {
                EndianBitConverter.WriteBytes(
                    this.payload, this.offset + 4 + 8, value, 0, 4);
            }
        }

        /// <summary>
        /// Complete version information.
        /// </summary>
        public Version Version
        {
            get
            {
                byte[] x = this.VersionBytes ;
                // Stored order is major, byte 1, build, minor, and byte 1 is not part of the
                // Version; for example, bytes 2, x, 7, 5 read as 2.5.7.
                return new Version(x[0], x[3], x[2]);
            }
            
            set
            {
                // Rebuilds the four bytes in stored order and keeps byte 1 by reading VersionBytes
                // first, so writing 2.5.7 stores 2, old byte 1, 7, 5. Convert.ToByte throws
                // OverflowException for a component above 255 or below 0, including the Build of
                // -1 that a Version built from only major and minor carries.
                var temp = 
                    new byte[4]
                        { 
                            Convert.ToByte(value.Major), 
                            VersionBytes[1], 
                            Convert.ToByte(value.Build), 
                            Convert.ToByte(value.Minor)
                        };

                this.VersionBytes = temp;
            }
        }

        /// <summary>
        /// The name of the project.
        /// </summary>
        public string ProjectName
        {
            get
            {
                // Bytes 16-47, a 32-byte text field.
                return EndianBitConverter.ReadCString(
                        this.payload,
                        this.offset + 4 + 8 + 4,
                        32);
            }

            set
            {
                EndianBitConverter.WriteString(
                    this.payload, this.offset + 4 + 8 + 4, value, 32, true);
            }
        }

        /// <summary>
        /// The name of the operator.
        /// </summary>
        public string OperatorName
        {
            get
            {
                // Bytes 48-79.
                return
                    EndianBitConverter.ReadCString(
                        this.payload, this.offset + 4 + 8 + 4 + 32, 32);
            }

            set
            {
                EndianBitConverter.WriteString(
                    this.payload, this.offset + 4 + 8 + 4 + 32, value, 32, true);
            }
        }

        /// <summary>
        /// The name of the company.
        /// </summary>
        public string CompanyName
        {
            get
            {
                // Bytes 80-111.
                return
                    EndianBitConverter.ReadCString(
                        this.payload, this.offset + 4 + 8 + 4 + 64, 32);
            }

            set
            {
                EndianBitConverter.WriteString(
                    this.payload,
                    this.offset + 4 + 8 + 4 + 64, 
                    value,
                    32, 
                    true);
            }
        }

        /// <summary>
        /// The time stamp.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                // Bytes 112-119 hold seconds since the Unix epoch as a 64-bit value, converted by
                // UnixTime in both directions.
                return UnixTime.FromUnixSecondsLong(
                    EndianBitConverter.ReadUInt64(
                        this.payload,
                        this.offset + 4 + 8 + 4 + 96,
                        this.isEncoded));
            }

            set
            {
                EndianBitConverter.WriteUInt64(
                    this.payload,
                    this.offset + 4 + 8 + 4 + 96,
                    UnixTime.ToUnixSecondsLong(value),
                    this.isEncoded);
            }
        }

        /// <summary>
        /// Indicates whether the container has been sealed or not.
        /// </summary>
        public bool IsSealed
        {
            get
            {
                // Only the exact SealMarkCode value counts as sealed; zero or any other byte reads
                // as false.
                return this.SealMark == SealMarkCode;
            }

            set
            {
                // Clearing always writes 0, whatever other value the byte held before.
                this.SealMark = value ? SealMarkCode : (byte)0x00;
            }
        }

        /// <summary>
        /// The seal mark.
        /// </summary>
        private byte SealMark
        {
            get
            {
                // Byte 120, right after the 8-byte time stamp; the remaining three bytes up to
                // BlockSize are not touched by this class.
                return EndianBitConverter.ReadByte(
                        this.payload,
                        this.offset + 4 + 8 + 4 + 96 + 8,
                        this.isEncoded);
            }

            set
            {
                EndianBitConverter.WriteByte(
                    this.payload, this.offset + 4 + 8 + 4 + 96 + 8, value, this.isEncoded);
            }
        }
    }
}
