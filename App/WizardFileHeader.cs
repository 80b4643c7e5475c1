/*
 * Presents a wizard file header as a view over a byte buffer. Every property decodes its field on
 * demand from payload at a fixed distance from offset, in the byte order given to the base
 * constructor, so no field is cached and each read reflects the buffer's current bytes. Fields are
 * packed without alignment: the one-byte run mode at +20 leaves the 16-bit fields after it at odd
 * distances. The filename alone is found indirectly, through a stored length and offset.
 */
using System;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    public class WizardFileHeader : ProtocolMessageBase, IWizardFileHeader
    {
        public WizardFileHeader(byte[] Data = null, int offset = 0, bool isLittleEndian = true) : base(Data, offset, isLittleEndian) { }

        /// <summary>
        /// Returns a new wrapper on every get, sharing this header's buffer, start position and
        /// byte-order flag.
        /// </summary>
        public IGenericFileHeader GenericFileHeader => new GenericFileHeader(payload, offset, isEncoded);
        public UInt16 Crc16 => EndianBitConverter.ReadUInt16(payload, offset + 8, isEncoded);
        public UInt16 SizeOfHeader => EndianBitConverter.ReadUInt16(payload, offset + 10, isEncoded);
        public UInt16 FileFormatVersionMajor => EndianBitConverter.ReadUInt16(payload, offset + 12, isEncoded);
        public UInt16 FileFormatVersionMinor => EndianBitConverter.ReadUInt16(payload, offset + 14, isEncoded);
        public UInt16 FileVersionMajor => EndianBitConverter.ReadUInt16(payload, offset + 16, isEncoded);
        public UInt16 FileVersionMinor => EndianBitConverter.ReadUInt16(payload, offset + 18, isEncoded);
        public byte WizardRunMode => EndianBitConverter.ReadByte(payload, offset + 20, isEncoded);
        public UInt16 ProductType => EndianBitConverter.ReadUInt16(payload, offset + 21, isEncoded);
        public UInt16 DatabaseVersionMajor => EndianBitConverter.ReadUInt16(payload, offset + 23, isEncoded);
        public UInt16 DatabaseVersionMinor => EndianBitConverter.ReadUInt16(payload, offset + 25, isEncoded);
        public UInt16 WizardFilenameLength => EndianBitConverter.ReadUInt16(payload, offset + 27, isEncoded);
        public UInt16 WizardFilenameOffset => EndianBitConverter.ReadUInt16(payload, offset + 29, isEncoded);
        /// <summary>
        /// Reads the filename length and offset fields first, then a string of that many bytes
        /// counted from the header start. For example, with offset 0, a filename offset of 60 and a
        /// length of 12, it reads bytes 60 to 71. The byte-order flag is not passed here.
        /// </summary>
        public string WizardFilename => EndianBitConverter.ReadCString(payload, offset + WizardFilenameOffset, WizardFilenameLength);
        public UInt16 WizardDataLength => EndianBitConverter.ReadUInt16(payload, offset + 31, isEncoded);
        public UInt16 WizardDataOffset => EndianBitConverter.ReadUInt16(payload, offset + 33, isEncoded);
        public UInt16 WizardDictionaryKeyRecCount => EndianBitConverter.ReadUInt16(payload, offset + 35, isEncoded);
        public UInt16 WizardDictionaryKeyRecLength => EndianBitConverter.ReadUInt16(payload, offset + 37, isEncoded);
        public UInt16 WizardDictionaryKeyRecOffset => EndianBitConverter.ReadUInt16(payload, offset + 39, isEncoded);
        public byte WizardDictionaryCount => EndianBitConverter.ReadByte(payload, offset + 41, isEncoded);
        public UInt16 WizardDictionaryLength => EndianBitConverter.ReadUInt16(payload, offset + 42, isEncoded);
        public UInt16 WizardDictionaryOffset => EndianBitConverter.ReadUInt16(payload, offset + 46, isEncoded);
    }
}
