using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Archive
{
  /// <summary>
  /// Implements basic decoding functionality for embedded resources.
  /// </summary>
  internal class ResourceDecoder
  {
    #region Methods

    /// <summary>
    /// Converts the specified stream encoded bytes.
    /// </summary>
    /// <param name="encryption">A value determining the type of encryption that has been used to encode the bytes.</param>
    /// <param name="stream">The stream to decode.</param>
    /// <returns>Returns the decoded bytes.</returns>
    internal static byte[] Unpack(long encryption, Stream stream)
    {
      // If the locked decode throws, the same stream is decoded a second time without taking the
      // lock.
      try
      {
        return UnpackSynchronized(stream);
      }
      catch
      {
        return UnpackCore(KeyMpQ, stream);
      }
    }


    /// <summary>
    /// Converts the specified encoded bytes to an unecnoded binary stream.
    /// </summary>
    /// <param name="encryption">A value determining the type of encryption that has been used to encode the bytes.</param>
    /// <param name="bytesToDecode">The bytes to decode.</param>
    /// <returns>Returns the unecnoded binary stream.</returns>
    internal static byte[] UnpackCore(long encryption, object bytesToDecode)
    {
      // Stream layout: three skipped header bytes, one inverted flag byte, then the payload. Flag
      // 2 means DES-encrypted, and an 8-byte IV and an 8-byte key come first. Flag 8 means
      // deflate-compressed. Decryption runs first and its output feeds decompression. The output
      // buffers are shared statics, so calls must be serialised, as UnpackSynchronized does.
      Stream bytesToDecodeStream = bytesToDecode as Stream;

      var inputStream = bytesToDecodeStream;

      MemoryStream decryptedBytes = null;

      // Skip the 3-byte header
      for (int index = 1; index < sizeof(int); ++index)
        bytesToDecodeStream.ReadByte();

      // At end of stream ReadByte returns -1. As a ushort that is 0xFFFF, which inverts to 0, so
      // no flags are set.
      ushort encodingBitmask = (ushort)bytesToDecodeStream.ReadByte();

      // The flag byte is stored inverted. For example, a stored 0xF5 inverts to low byte 0x0A,
      // which sets both flag 2 and flag 8.
      encodingBitmask = (ushort)~encodingBitmask;

      if ((encodingBitmask & 2) != 0)
      {
        // Read initialisation vector from the stream
        var descryptionProvider = new DESCryptoServiceProvider();
        // The IV is read before the key. This order must match the writer of the resource.
        byte[] dummy_iv = new byte[8];
        int read = bytesToDecodeStream.Read(dummy_iv, 0, 8);

        descryptionProvider.IV = dummy_iv;

        // Read encryption key from the stream
        byte[] key = new byte[8];
        bytesToDecodeStream.Read(key, 0, 8);

        // If no key has been supplied, we use the assembly fingerprint
        bool noKeysSupplied = true;

        foreach (byte b in key)
        {
          if (b != 0)
          {
            noKeysSupplied = false;
            break;
          }
        }

        if (noKeysSupplied)
        {
          key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
        }

        descryptionProvider.Key = key;

        // Build decryption stream
        if (_decryptMemoryStream == null)
        {
          if (InitCapacityDecode == int.MaxValue)
          {
            _decryptMemoryStream.Capacity = (int)bytesToDecodeStream.Length;
          }
          else
          {
            _decryptMemoryStream.Capacity = InitCapacityDecode;
          }
        }

        // The static buffer is reused across calls, so writing restarts at its beginning.
        _decryptMemoryStream.Position = 0;

        ICryptoTransform cryptoTransform = descryptionProvider.CreateDecryptor();

        int blockSize = cryptoTransform.InputBlockSize;
        int outputSize = cryptoTransform.OutputBlockSize;

        byte[] outBuffer = new byte[cryptoTransform.OutputBlockSize];

        byte[] inBuffer = new byte[cryptoTransform.InputBlockSize];

        int pos = (int)bytesToDecodeStream.Position;
        int last;

        // Full blocks are transformed only while at least one byte lies beyond the block. This
        // leaves the final block, which holds the padding, for TransformFinalBlock. For example,
        // 24 payload bytes with 8-byte blocks give two blocks here and the last 8 bytes below.
        while (pos + blockSize < bytesToDecodeStream.Length)
        {
          int read_from_underlying = bytesToDecodeStream.Read(inBuffer, 0, blockSize);
          int num_out_bytes = cryptoTransform.TransformBlock(inBuffer, 0, blockSize, outBuffer, 0);
          _decryptMemoryStream.Write(outBuffer, 0, num_out_bytes);
          pos += blockSize;
        }

        last = bytesToDecodeStream.Read(inBuffer, 0, (int)(bytesToDecodeStream.Length - pos));

        byte[] finalbytes;

        // TransformFinalBlock strips the cipher padding, so finalbytes can be shorter than the
        // input block.
        finalbytes = cryptoTransform.TransformFinalBlock(inBuffer, 0, (int)(bytesToDecodeStream.Length - pos));

        _decryptMemoryStream.Write(finalbytes, 0, finalbytes.Length);

        // The decrypted bytes become the input of the decompression step. They are also the result
        // if the data is not compressed.
        inputStream = _decryptMemoryStream;
        inputStream.Position = 0;
        decryptedBytes = _decryptMemoryStream;
      }

      // Raw deflate data, with no gzip header, is expected here.
      if ((encodingBitmask & 8) != 0)
      {
        if (_decompressMemoryStream == null)
        {
          if (InitCapacityDecompress == int.MinValue)
          {
            _decompressMemoryStream.Capacity = (int)inputStream.Length * 2;
          }
          else
          {
            _decompressMemoryStream.Capacity = InitCapacityDecompress;
          }
        }

        _decompressMemoryStream.Position = 0;

        var gZipStream = new System.IO.Compression.DeflateStream(inputStream, System.IO.Compression.CompressionMode.Decompress);

        int blockSize = 1000;
        int count;
        var buffer = new byte[blockSize];
        do
        {
          count = gZipStream.Read(buffer, 0, blockSize);
          if (count > 0)
          {
            _decompressMemoryStream.Write(buffer, 0, count);
          }
        } while (count >= blockSize);

        // When both flags are set, the decompressed output replaces the decrypted output as the
        // result.
        decryptedBytes = _decompressMemoryStream;
      }

      if (decryptedBytes != null)
      {
        return decryptedBytes.ToArray();
      }

      // With neither flag set, every byte after the 4-byte header is returned unchanged.
      var bytes = new byte[bytesToDecodeStream.Length - bytesToDecodeStream.Position];
      bytesToDecodeStream.Read(bytes, 0, bytes.Length);

      return bytes;
    }

    #endregion


    #region Private methods

    /// <summary>
    /// Converts an assembly full name to its canonical short form.
    /// </summary>
    /// <param name="a">The assembly to convert.</param>
    /// <returns>The converted string.</returns>
    private static string StripAssemblyName(Assembly a)
    {
      string s = a.FullName;
      int index = s.IndexOf(',');

      if (index >= 0)
      {
        s = s.Substring(0, index);
      }
      return s;
    }


    /// <summary>
    /// Returns the public key token of the specified assembly, or null if it has none.
    /// </summary>
    /// <param name="a">The assembly to inspect.</param>
    /// <returns>The public key token bytes.</returns>
    private static byte[] GetPublicKeyToken(Assembly a)
    {
      // Any failure while parsing returns null instead of throwing.
      try
      {
        string s = a.FullName;
        int index = s.IndexOf("PublicKeyToken=");
        if (index < 0)
        {
          index = s.IndexOf("publickeytoken=");
        }
        if (index < 0)
        {
          return null;
        }
        // Both spellings have the same length, so either match is advanced past correctly.
        index += "publickeytoken=".Length;
        // An unsigned assembly shows "PublicKeyToken=null", which yields no token.
        if (s[index] == 'n' || s[index] == 'N')
        {
          return null;
        }
        var pkTokenString = s.Substring(index, 16);

        var pkToken = Int64.Parse(pkTokenString, System.Globalization.NumberStyles.HexNumber);
        var result = BitConverter.GetBytes(pkToken);
        // BitConverter gives the bytes low byte first on little-endian machines. Reversing them
        // restores the order of the hex text, so "0123456789abcdef" becomes 01 23 45 67 89 AB CD
        // EF.
        Array.Reverse(result);
        return result;
      }
      catch
      {
      }
      return null;
    }


    /// <summary>
    /// Decodes the specified stream to a byte array.
    /// It is secured by a critical section.
    /// </summary>
    /// <param name="stream">The stream to decode.</param>
    /// <returns>Returns the decoded bytes.</returns>
    internal static byte[] UnpackSynchronized(Stream stream)
    {
      // Both work buffers are static, so concurrent decodes would overwrite each other without
      // this lock.
      lock (DecodingLockObject)
      {
        return UnpackCore(KeyMpQ, stream);
      }
    }

    #endregion


    #region Fields

    /// <summary>
    /// A lock object that is used to ensure thread-safety.
    /// </summary>
    private static readonly object DecodingLockObject = new object();

    /// <summary>
    /// A memory stream containing the decrypted data.
    /// </summary>
    private static readonly MemoryStream _decryptMemoryStream = new MemoryStream(0);

    /// <summary>
    /// A memory stream containing the decompressed and decrypted data.
    /// </summary>
    private static readonly MemoryStream _decompressMemoryStream = new MemoryStream(0);

    /// <summary>
    /// The initial capacity of the decoder memory stream.
    /// </summary>
    private static readonly int InitCapacityDecode = int.MaxValue;

    /// <summary>
    /// The initial capacity of the decompressor memory stream.
    /// </summary>
    private static readonly int InitCapacityDecompress = int.MinValue;

    /// <summary>
    /// The default encryption key.
    /// </summary>
    private static readonly long KeyMpQ = 97;

    #endregion
  }
}
