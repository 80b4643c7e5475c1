/*
 * Builds a BinaryTable from an entire stream. read copies the stream into memory 2048 bytes at a
 * time until Read returns 0, and AsBinary returns the table's header and data bytes joined
 * together.
 */
using System.Linq;
using System.IO;
using System.IO.Compression;

using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Common.File;

namespace App {
    public class BinaryTableFile : BinaryTable, IBinaryFile {
        public BinaryTableFile(Stream stream) : base(read(stream)) {}

        private static byte[] read(Stream stream) {
            using (MemoryStream bytes = new MemoryStream()) {
                byte[] buffer = new byte[2048];
                int byteCount;
                while ((byteCount = stream.Read(buffer, 0, buffer.Length)) > 0) {
                    bytes.Write(buffer, 0, byteCount);
                }
                return bytes.ToArray();
            }
        }

        public byte[] AsBinary { get { return ToBinary(); } }
    }
}
