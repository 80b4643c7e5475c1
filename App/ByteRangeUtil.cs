/*
 * Reverses, in place, the bytes of buffer from start to end inclusive by filling a reversed copy
 * and writing it back; start 2 and end 4 swap buffer[2] and buffer[4].
 */
namespace App
{
    public static class ByteRangeUtil
    {
        public static void ReverseRange(uint start, uint end, byte[] buffer)
        {
            var swapBufffer = new byte[end - start + 1];
            for (int j = (int)start; j <= (int)end; j++)
            {
                swapBufffer[end - j] = buffer[j];
            }

            var ix = (int)start;
            foreach (byte value in swapBufffer)
            {
                buffer[ix] = value;
                ix++;
            }
        }
    }
}
