using System;

namespace App
{
    /// <summary>
    /// Static class that converts values to and from a sign and magnitude representation
    /// </summary>
    public static class SignMagnitudeConverter
    {
        /// <summary>
        /// Convert a signed short value to its sign and magnitude form
        /// </summary>
        /// <param name="inputData">signed short value to convert</param>
        /// <returns>converted short value</returns>
        public static Int16 EncodeSignMagnitude(Int16 inputData)
        {
            // Zero and negatives become their magnitude with no sign bit, while positives get bit
            // 15 set; e.g. -5 gives 5 and 5 gives 0x8005.
            if (inputData <= 0)
            {
                // Math.Abs on -32768 throws an OverflowException.
                return Math.Abs(inputData);
            }
            else
            {
                // The result is negative as Int16, e.g. 5 becomes -32763.
                return (Int16)(inputData | 0x8000);
            }                       
        }

        /// <summary>
        /// Convert a sign and magnitude value to a signed short
        /// </summary>
        /// <param name="inputData">unsigned int value to convert</param>
        /// <returns>signed short value</returns>
        public static Int16 DecodeSignMagnitude(UInt32 inputData)
        {
            // Only bit 15 is tested; higher bits of the 32-bit input are ignored by this test.
            if (((inputData & 0x8000) >> 15) == 1)
            {
                // With bit 15 set the 15-bit magnitude is returned as positive, e.g. 0x8005 gives
                // 5.
                return (Int16)((inputData) & (0x7FFF));
            }
            else
            {
                // Multiplying by UInt32.MaxValue equals negating modulo 2^32, so 5 gives -5 after
                // the cast.
                return (Int16)(inputData * (UInt32.MaxValue));
            }      
        }       
    }
}
