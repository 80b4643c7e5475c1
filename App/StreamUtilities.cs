/*
 * Reads a payload from a seekable stream that starts with a four-byte header: three bytes are
 * skipped and the fourth, bit-inverted, selects optional DES decryption and optional Deflate
 * decompression, applied in that order. Decrypted bytes are collected in one static MemoryStream
 * and inflated bytes in another; both are created once in the static constructor and reused by
 * every call, which is why ReadPayloadLocked takes a shared lock. When decryption runs and its
 * stored key is all zero, the key comes from the executing assembly's public key token via
 * GetPublicKeyToken. Callers get a new array every time, either copied out of the last buffer
 * filled or read from the stream's remainder.
 */
using System.IO;
using System.Security.Cryptography;
namespace App
{
    internal class StreamUtilities
    {
        /// <summary>
        /// Runs once before first use: sets both capacity sentinels and creates the two buffers and
        /// the lock object that every later ReadPayload call shares.
        /// </summary>
        static StreamUtilities()
        {
            DecryptBuffer = null;
            InflateBuffer = null;
            DecryptCapacity = int.MaxValue;
            InflateCapacity = int.MinValue;
            DecryptBuffer = new MemoryStream();
            InflateBuffer = new MemoryStream();
            SyncRoot = new object();
        }

        /// <summary>
        /// Guards DecryptBuffer and InflateBuffer, which ReadPayload empties and refills on every
        /// call.
        /// </summary>
        private static readonly object SyncRoot;
        private static readonly int DecryptCapacity;
        private static readonly int InflateCapacity;
        private static readonly MemoryStream DecryptBuffer;
        private static readonly MemoryStream InflateBuffer;

        public StreamUtilities()
        {
        }

        /// <summary>
        /// Returns the eight token bytes in the order they are written in the assembly's full name,
        /// or null when there is no token, the token reads as null, or anything throws along the
        /// way.
        /// </summary>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    //Try a lowercase check if not found
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                    return (null);
                //shift sight on to key start position, which is 15 characters after key name
                index += 15;
                if (fullName[index] == 'n')
                {
                    //When the PublicTokenKey is empty, it will have a word "null"
                    return null;
                }
                if (fullName[index] == 'N')
                {
                    //When the PublicTokenKey is empty, it will have a word "null"
                    return null;
                }
                // Takes exactly 16 hex digits, which Int64.Parse turns into one 64-bit value; for
                // example the text 0102030405060708 gives 0x0102030405060708.
                string tokenText = fullName.Substring(index, 16);
                long tokenValue = System.Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = System.BitConverter.GetBytes(tokenValue);
                // BitConverter writes in machine byte order, which on a little-endian machine
                // gives 08 07 ... 01; reversing restores 01 02 ... 08, as in the text.
                System.Array.Reverse(tokenBytes);
                return (tokenBytes);
            }
            catch
            {
            }
            return (null);
        }

        /// <summary>
        /// Serializes callers so two threads never interleave writes into the shared static
        /// buffers.
        /// </summary>
        internal static byte[] ReadPayloadLocked(System.IO.Stream stream)
        {
            lock (SyncRoot)
            {
                return ReadPayload((uint)0x61, stream);
            }
        }

        /// <summary>
        /// If the locked read throws, the same stream is read once more without the lock, starting
        /// from wherever the failed attempt left its position; an exception from that second read
        /// reaches the caller.
        /// </summary>
        internal static byte[] ReadPayloadSafe(long seed, System.IO.Stream stream)
        {
            try
            {
                return ReadPayloadLocked(stream);
            }
            catch
            {
                return ReadPayload((uint)0x61, stream);
            }
        }

        internal static byte[] ReadPayload(long seed, object source)
        {
            // The source must be a readable, seekable stream because Length and Position are used
            // throughout; any other object leaves stream null and the first ReadByte throws.
            System.IO.Stream stream = source as System.IO.Stream;
            System.IO.Stream current = stream;
            System.IO.MemoryStream MS = null;
            // Skips the first three header bytes; their values are not checked.
            for (int col = 1; col < 4; col++)
            {
                stream.ReadByte();
            }
            ushort flags = ((ushort)stream.ReadByte());
            // Flags are tested on the inverted byte, so a step is on when its bit is clear in the
            // stream: a stored 0xF5 inverts to low bits 0x0A and turns on both bit 2 (decrypt) and
            // bit 8 (inflate), while 0xFF turns neither on. At end of stream ReadByte gives -1,
            // which also inverts to zero.
            flags = (ushort)(~flags);
            if ((flags & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // The IV and then the key follow the header, eight bytes each, and are read in
                // that order.
                int ivRead = stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                int keyRead = stream.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                    if (keyByte != 0)
                        keyIsEmpty = false;
                // An all-zero stored key is replaced by the assembly's public key token; if that
                // lookup returns null, assigning des.Key throws.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (DecryptBuffer == null)
                {
                    if (DecryptCapacity == int.MaxValue)
                    {
                        DecryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        DecryptBuffer.Capacity = DecryptCapacity;
                    }
                }
                // Empties the shared buffer left from the previous call before this payload is
                // written into it.
                DecryptBuffer.SetLength(0);
                DecryptBuffer.Position = 0;
                System.Security.Cryptography.ICryptoTransform Decryptor = des.CreateDecryptor();
                int inputBlockSize = Decryptor.InputBlockSize;
                int outputBlockSize = Decryptor.OutputBlockSize;
                byte[] outputBlock = new byte[Decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[Decryptor.InputBlockSize];
                {
                    int position;
                    // The loop stops while one full block is still unread, so the last block
                    // always goes to TransformFinalBlock, which removes the padding: with position
                    // 20 and length 44, the blocks at 20 and 28 are transformed here and the eight
                    // bytes at 36 form the final block.
                    for (position = (int)stream.Position;
                        position + inputBlockSize < stream.Length;
                        position += inputBlockSize)
                    {
                        int MM = stream.Read(inputBlock, 0, inputBlockSize);
                        int transformed = Decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                        DecryptBuffer.Write(outputBlock, 0, transformed);
                    }
                    int lastRead = stream.Read(inputBlock, 0, (int)stream.Length - position);
                    byte[] finalBlock = Decryptor.TransformFinalBlock(inputBlock, 0, (int)stream.Length - position);
                    DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                    // The later steps read the decrypted bytes, rewound to the start, instead of
                    // the source stream.
                    current = DecryptBuffer;
                    current.Position = 0;
                    MS = DecryptBuffer;
                }
            }
            // Inflation reads from current: the decrypted buffer when decryption ran, otherwise
            // the source stream at its position just past the header.
            if ((flags & 8) != 0)
            {
                if (InflateBuffer == null)
                {
                    if (InflateCapacity == int.MinValue)
                    {
                        InflateBuffer.Capacity = (int)current.Length * 2;
                    }
                    else
                    {
                        InflateBuffer.Capacity = InflateCapacity;
                    }
                }
                InflateBuffer.SetLength(0);
                InflateBuffer.Position = 0;
                System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(current, System.IO.Compression.CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read;
                // Reads 1000-byte chunks into InflateBuffer and stops at the first read that
                // returns fewer than 1000 bytes.
                do
                {
                    read = deflate.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        InflateBuffer.Write(buffer, 0, read);
                    }
                } while (read >= bufferSize);
                MS = InflateBuffer;
            }
            // When a buffer was filled, the copy comes from the last one: inflated data if bit 8
            // was on, otherwise decrypted data.
            if (MS != null)
                return MS.ToArray();
            else
            {
                // With neither step on, the bytes after the header are returned as stored.
                var remaining = new byte[stream.Length - stream.Position];
                int remainingRead = stream.Read(remaining, 0, remaining.Length);
                return remaining;
            }
        }
    }
}
