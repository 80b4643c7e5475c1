namespace App
{
    public class Checksum
    {

        /// <summary>
        /// Sums the first length bytes and inverts the low byte. For example, 0x01 and 0x02 sum to
        /// 0x03, giving 0xFC.
        /// </summary>
        public static byte ComputeChecksum(byte[] data, uint length)
        {
            int total = 0;
            for (int i = 0; i < length; i++)
            {
                total = total + data[i];
            }
            return (byte)(total ^ 0xff);
        }
    }
}
