using System;

namespace App
{
    /// <summary>
    /// Checksum of the 32-byte safety log blocks: the Internet checksum of bytes 0 to 29, stored
    /// high byte first at 30 and 31.
    /// </summary>
    internal static class ArraySlicer
    {
        internal static ushort ComputeChecksum(byte[] data, uint length)
        {
            byte[] covered = new byte[length];
            Array.Copy(data, covered, (int)length);
            return Checksum2.ComputeChecksum(covered);
        }

        internal static bool IsChecksumValid(byte[] data)
        {
            return data != null && data.Length >= 32 && Checksum2.VerifyChecksum(EndianBitConverter.GetSubArray(data, 0, 32));
        }
    }

    /// <summary>
    /// Checksum of the boot-loader frames: the Internet checksum of the first length bytes.
    /// </summary>
    internal static class Checksums
    {
        internal static ushort Calculate(byte[] data, uint length)
        {
            return ArraySlicer.ComputeChecksum(data, length);
        }
    }

    /// <summary>
    /// One byte of flags read bit by bit.
    /// </summary>
    internal class IdleByteView : StatusBitsBase
    {
        internal IdleByteView(byte[] data, int offset, bool isEncoded)
            : base(data, offset, isEncoded)
        {
        }

        internal bool IsBitSet(int bitIndex)
        {
            return GetBit(bitIndex);
        }
    }
}
