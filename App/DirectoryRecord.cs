/*
 * Turns a parsed directory statement into a VfsFileStruct tagged VFS_DCB_OBJ. The second row of
 * values supplies the name, directory type, attributes and load date, while the pool and directory
 * number come from the base class.
 */
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class DirectoryRecord : DirectoryStatementBase
    {
        public DirectoryRecord(IList<IVfsValue[]> lines, string name, Encoding encoding)
            : base(lines, name, encoding)
        {
        }

        /// <summary>
        /// Every accessor reads Lines[1], so the statement needs at least two rows, with four
        /// values in the second; a shorter row throws when GetAsWriteStruct reads it.
        /// </summary>
        private string RecordName
        {
            get { return Lines[1][0].ValueAsString; }
        }

        private ushort RecordType
        {
            // Convert.ToUInt16 throws for values outside 0 to 65535 instead of truncating them.
            get { return System.Convert.ToUInt16(Lines[1][1].Value); }
        }

        private ushort RecordAttributes
        {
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
                        Index = VfsCommand.VFS_DCB_OBJ,
                        Pool = Pool,
                        DirectoryType = RecordType,
                        DirectoryNumber = DirectoryNumber,
                    },
                Attributes = RecordAttributes,
                Name = RecordName,
                LoadDate = RecordLoadDate
            };
        }
    }
}
