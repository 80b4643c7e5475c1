/*
 * Holds the fields of a VFS write request and serializes them to bytes. The layout uses the same
 * nine 16-bit words as the read record, adds a tenth word at offset 18 for the payload length, and
 * appends the payload itself. RecordLength is never stored: it is computed from RecordData, so the
 * header always reflects the current payload. VfsFileStruct embeds one of these records and puts
 * its Data ahead of the file block.
 */
using System;
using GARDEZO.Core.Transport.HMI.Object;
namespace App {
public class VfsWriteRecord : ProtocolMessageBase, IVfsWriteRecord {
    private VfsCommand index;
    private ushort pool;
    private ushort directoryType;
    private ushort directoryNumber;
    private ushort fileType;
    private ushort fileNumber;
    private ushort recordType;
    private ushort recordNumber;
    private ushort transferBlock;
    private byte[] recordData;
    /// <summary>
    /// The encoded flag goes to the base constructor and reaches the word writes in Data as
    /// isEncoded.
    /// </summary>
    public VfsWriteRecord(bool encoded = false) : base(
        null, 0,encoded) {
}
    public VfsCommand Index {
        get {
            return index;
        }
        internal set {
            index = value;
        }
    }
    public ushort Pool {
        get {
            return pool;
        }
        internal set {
            pool = value;
        }
    }
    public ushort DirectoryType {
        get {
            return directoryType;
        }
        internal set {
            directoryType = value;
        }
    }
    public ushort DirectoryNumber {
        get {
            return directoryNumber;
        }
        internal set {
            directoryNumber = value;
        }
    }
    public ushort FileType {
        get {
            return fileType;
        }
        internal set {
            fileType = value;
        }
    }
    public ushort FileNumber {
        get {
            return fileNumber;
        }
        internal set {
            fileNumber = value;
        }
    }
    public ushort RecordType {
        get {
            return recordType;
        }
        internal set {
            recordType = value;
        }
    }
    public ushort RecordNumber {
        get {
            return recordNumber;
        }
        internal set {
            recordNumber = value;
        }
    }
    /// <summary>
    /// Unlike the read record, this setter is internal, so code outside the assembly cannot advance
    /// the block number.
    /// </summary>
    public ushort TransferBlock {
        get {
            return transferBlock;
        }
        internal set {
            transferBlock = value;
        }
    }
    /// <summary>
    /// Returns 0 when there is no payload. The cast to ushort wraps lengths above 65535; for
    /// example, 65536 bytes give a length word of 0 while the whole array is still appended.
    /// </summary>
    public ushort RecordLength {
        get {
            if (RecordData == null) {
                return 0;
            }
            return (ushort)RecordData.Length;
        }
    }
    public byte[] RecordData {
        get {
            return recordData;
        }
        internal set {
            recordData = value;
        }
    }
    /// <summary>
    /// With a 6-byte payload the result is 26 bytes and the word at bytes 18-19 is 6. With a null
    /// payload only the 20-byte header is returned. An empty array also gives length 0 and appends
    /// nothing.
    /// </summary>
    public byte[] Data {
        get {
            byte[] buffer = new byte[20];
            EndianBitConverter.WriteUInt16(buffer, 0, (ushort)Index, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 2, Pool, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 4, DirectoryType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 6, DirectoryNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 8, FileType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 10, FileNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 12, RecordType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 14, RecordNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 16, TransferBlock, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 18, RecordLength, isEncoded);
            if (RecordData != null) {
                buffer = EndianBitConverter.ConcatBytes(new[] { buffer, RecordData });
            }
            return buffer; } }
    /// <summary>
    /// Reports only the payload length, not its bytes.
    /// </summary>
    public override string ToString() {
        return string.Format(
            "VFSCmd={0} Pool={1}, DirType={2}, DirNum={3}, FileType={4}, FileNum={5}, RecordType={6}, RecordNum={7}, TransferBlock={8}, RecordLength={9}",
            Index,
            Pool,
            DirectoryType,
            DirectoryNumber,
            FileType,
            FileNumber,
            RecordType,
            RecordNumber,
            TransferBlock,
            RecordLength); }
}
}
