namespace App
{
    /// <summary>
    /// Block check character of an FC telegram: the XOR of its bytes.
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
    }
}
