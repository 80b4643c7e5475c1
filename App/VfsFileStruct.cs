/*
 * Builds the byte payload for writing one file entry. The payload is the bytes of an embedded
 * write record followed by a 28-byte block holding a name, a 16-bit attributes word and a
 * load-date string. The record is created in the constructor and exposed for editing. Name,
 * Attributes and LoadDate are set internally before Data is read.
 */
using GARDEZO.Core.Transport.HMI.Object;
using System.Text;
namespace App {
public class VfsFileStruct : ProtocolMessageBase, IVfsWriteStruct {
    private readonly Encoding encoding;
    private const int NameLength = 0x10;
    private const int LoadDateLength = 10;
    private VfsWriteRecord editableRecordStruct;
    private string name;
    private ushort attributes;
    private string loadDate;
    /// <summary>
    /// The caller's encoding is used only to turn Name into bytes when Data is built.
    /// </summary>
    public VfsFileStruct(Encoding textEncoding) : base(null, 0, false) {
        encoding = textEncoding;
        EditableRecordStruct = new VfsWriteRecord();
    }
    public VfsWriteRecord EditableRecordStruct {
        get {
            return editableRecordStruct;
        }
        private set {
            editableRecordStruct = value;
        }
    }
    public IVfsWriteRecord RecordStruct {
        get {
            return EditableRecordStruct;
        }
    }
    public string Name {
        get {
            return name;
        }
        internal set {
            name = value;
        }
    }
    public ushort Attributes {
        get {
            return attributes;
        }
        internal set {
            attributes = value;
        }
    }
    public string LoadDate {
        get {
            return loadDate;
        }
        internal set {
            loadDate = value;
        }
    }
    /// <summary>
    /// Layout of the block: bytes 0-15 hold the name bytes, 16-17 the attributes, and 18-27 the
    /// 10-character load date. With a record carrying 4 payload bytes, the total is 20 + 4 + 28 =
    /// 52 bytes. Encoding.GetBytes throws ArgumentNullException if Name is null.
    /// </summary>
    public byte[] Data {
        get {
            byte[] buffer = new byte[28];
            byte[] nameBytes = encoding.GetBytes(Name);
            EndianBitConverter.WriteBytes(buffer, 0, nameBytes, 0, NameLength);
            EndianBitConverter.WriteUInt16(buffer,NameLength, Attributes, isEncoded);
            EndianBitConverter.WriteString(buffer, 18, LoadDate, LoadDateLength, false);
            // The record bytes come first and are rebuilt from its current fields on each call.
            buffer = EndianBitConverter.ConcatBytes(new[] { RecordStruct.Data, buffer
            });
            return buffer;
        }
    }
    public override string ToString() {
        return string.Format(
            "Name={0} Attributes={1} LoadDate={2} Record={3}",
            Name,
            Attributes,
            LoadDate,
            RecordStruct);
    }
}
}
