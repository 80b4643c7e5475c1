/*
 * Holds the fields of a VFS read request and turns them into 18 bytes. Data writes nine 16-bit
 * words in a fixed order: the command, the pool, the directory type and number, the file type and
 * number, the record type and number, and the transfer block. Only TransferBlock has a public
 * setter, which lets the read loop in VfsObjectClient advance it between blocks; the other fields
 * are set internally.
 */
using System;
using GARDEZO.Core.Transport.HMI.Object;
namespace App {
public class VfsReadRecord : ProtocolMessageBase, IVfsReadRecord {
private VfsCommand index;
    private ushort pool;
    private ushort directoryType;
    private ushort directoryNumber;
    private ushort fileType;
    private ushort fileNumber;
    private ushort recordType;
    private ushort recordNumber;
    private ushort transferBlock;
    /// <summary>
    /// The encoded flag goes to the base constructor. Data then passes isEncoded to each write as
    /// its byte-order argument.
    /// </summary>
    public VfsReadRecord(bool encoded = false) : base(
        null,0,encoded) {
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
    /// Goes into the last word at bytes 16-17. VfsObjectClient.SendRead increments it after each
    /// block it receives.
    /// </summary>
    public ushort TransferBlock {
        get {
            return transferBlock;
        }
        set {
            transferBlock = value;
        }
    }
    /// <summary>
    /// Builds a new buffer on every call, so changes to any field, such as TransferBlock, show up
    /// in the next request. For example, TransferBlock 3 puts the value 3 at bytes 16-17 in the
    /// chosen byte order.
    /// </summary>
    public byte[] Data {
        get {
            byte[] buffer = new byte[18];
            EndianBitConverter.WriteUInt16(buffer, 0, (ushort)Index, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 2, Pool, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 4, DirectoryType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 6, DirectoryNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 8, FileType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 10, FileNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 12, RecordType, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 14, RecordNumber, isEncoded);
            EndianBitConverter.WriteUInt16(buffer, 16, TransferBlock, isEncoded);
            return buffer;
        }
    }
}
}
