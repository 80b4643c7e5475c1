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

        public static byte Compute(byte[] data)
        {
            return ComputeChecksum(data, (uint)data.Length);
        }

        /// <summary>
        /// A frame 0x10 0x02, payload, 0x10, end marker, checksum is valid when its last byte is
        /// the checksum of the payload.
        /// </summary>
        public static bool IsValid(byte[] frame)
        {
            if (frame == null || frame.Length < 5)
            {
                return false;
            }
            byte[] payload = new byte[frame.Length - 5];
            System.Array.Copy(frame, 2, payload, 0, payload.Length);
            return Compute(payload) == frame[frame.Length - 1];
        }
    }
}
