/*
 * Builds the write structure for a file statement under the VFS_FCB_OBJ index. Columns 0 to 3 of
 * the second value row give the name, file type, attributes and load date, and the pool, directory
 * and file identifiers come from the base class.
 */
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class FileRecord : FileStatementBase
    {
        public FileRecord(IList<IVfsValue[]> lines, string name, Encoding encoding)
            : base(lines, name, encoding)
        {
        }

        private string RecordName
        {
            get { return Lines[1][0].ValueAsString; }
        }

        /// <summary>
        /// This column is the file type; the directory type written next to it comes from the base
        /// class, not from the row.
        /// </summary>
        private ushort RecordType
        {
            get { return System.Convert.ToUInt16(Lines[1][1].Value); }
        }

        private ushort RecordAttributes
        {
            // Throws rather than truncating if the value lies outside 0 to 65535.
            get { return System.Convert.ToUInt16(Lines[1][2].Value); }
        }

        private string RecordLoadDate
        {
            get { return Lines[1][3].ValueAsString; }
        }

        public override IVfsWriteStruct GetAsWriteStruct()
        {
            return new VfsFileStruct(Encoding)
            {
                EditableRecordStruct =
                    {
                        Index = VfsCommand.VFS_FCB_OBJ,
                        Pool = Pool,
                        DirectoryType = DirectoryType,
                        DirectoryNumber = DirectoryNumber,
                        FileType = RecordType,
                        FileNumber = FileNumber,
                    },
                Attributes = RecordAttributes,
                Name = RecordName,
                LoadDate = RecordLoadDate
            };
        }
    }
}
