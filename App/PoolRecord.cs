/*
 * Converts a pool statement into a VfsFileStruct under VFS_POOL_OBJ. It sets only the pool in the
 * editable record, plus the name, attributes and load date from the second value row.
 */
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class PoolRecord : VfsStatementBase
    {
        public PoolRecord(IList<IVfsValue[]> lines, string name, Encoding encoding)
            : base(lines, name, encoding)
        {
        }

        private string RecordName
        {
            get { return Lines[1][0].ValueAsString; }
        }

        /// <summary>
        /// Pool rows carry no type column, so attributes sit at column 1 and the load date at
        /// column 2, one place earlier than in directory and file records.
        /// </summary>
        private ushort RecordAttributes
        {
            get { return System.Convert.ToUInt16(Lines[1][1].Value); }
        }

        private string RecordLoadDate
        {
            get { return Lines[1][2].ValueAsString; }
        }

        public override IVfsWriteStruct GetAsWriteStruct()
        {
            return new VfsFileStruct(Encoding)
            {
                EditableRecordStruct =
                    {
                        Index = VfsCommand.VFS_POOL_OBJ,
                        Pool = Pool,
                    },
                Attributes = RecordAttributes,
                Name = RecordName,
                LoadDate = RecordLoadDate
            };
        }
    }
}
