using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Files;

namespace App
{
    /// <summary>
    /// Holds one transfer chunk: the whole payload is file data, and the reply code and CRC arrive
    /// beside it rather than inside it.
    /// </summary>
    public class FileTransferDataRecord : ProtocolMessageBase, IFileTransferData
    {
        private readonly Reply reply;
        private readonly byte crc;

        internal FileTransferDataRecord(byte[] data, Reply transferReply, byte dataCrc, int startIndex = 0,
            bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
            reply = transferReply;
            crc = dataCrc;
        }

        public uint Size
        {
            // The size comes from the payload array, so it equals the chunk length, not the total
            // file size.
            get { return (uint) FileData.Length; }
        }

        public byte[] FileData
        {
            get { return payload; }
        }

        /// <summary>
        ///     Whether the end of the file was reached by the SCU
        ///     true if YES, false if NO
        /// </summary>
        public bool Eot
        {
            // Only an Eot reply marks the last chunk; any other reply code means more data
            // follows.
            get { return reply == Reply.Eot; }
        }

        public byte Crc
        {
            get { return crc; }
        }
    }
}
