namespace App
{
    /// <summary>
    /// Block check character of a telegram: the XOR of its bytes.
    /// </summary>
    public static class CrcCalculator
    {
        public static byte Calculate(byte[] data)
        {
            byte bcc = 0;
            foreach (byte value in data)
            {
                bcc ^= value;
            }
            return bcc;
        }

        /// <summary>
        /// The same block check over a telegram's message data.
        /// </summary>
        public static byte CalculateByte(byte[] data)
        {
            return Calculate(data);
        }
    }
}
