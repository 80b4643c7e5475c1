/*
 * Reverses the bytes of data from start to end, both inclusive, in place.
 */
namespace App {
    internal static class ByteRange {
        
        public static void ReverseRange(uint start, uint end, byte[] data) {
            byte[] reversed = new byte[(end - start) + 1];
            uint index = 0;

            for (index = start; (index <= end); index = (index + 1))
            {
                // For start 2 and end 4, data[2], data[3] and data[4] land in reversed[2], [1] and
                // [0], and are then written back from position 2.
                reversed[end - index] = data[index];
            }
            int position = (int)start;

            foreach (byte value in reversed)
            {
                data[position] = value;
                position++;
            }
        }
    }
}
