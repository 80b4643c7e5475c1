/*
 * Helpers for swapping bytes in integers, marshaling bytes into a structure, copying an array
 * range and transforming an array in place.
 */
using System.Runtime.InteropServices;

namespace App
{
    public static class ByteOrder
    {
        /// <summary>
        /// Exchanges the two bytes, so 0x1234 becomes 0x3412.
        /// </summary>
        public static ushort Swap(ushort value) =>
            (ushort) (((value & 0xFF) << 8) | ((value >> 8) & 0xFF));        
        
        /// <summary>
        /// Reverses all four bytes, so 0x12345678 becomes 0x78563412.
        /// </summary>
        public static int Swap(int value) =>
            (int) (((value & 0x000000FF) << 24) +
               ((value & 0x0000FF00) << 8) +
               ((value & 0x00FF0000) >> 8) +
               ((value & 0xFF000000) >> 24));
        
        /// <summary>
        /// Pins the array while the marshaler copies from its first byte into a new T, so data must
        /// hold at least the marshaled size of T.
        /// </summary>
        public static T ReadStructure<T>(byte[] data)
        {
            GCHandle handle =
                GCHandle.Alloc(data, GCHandleType.Pinned);
            T ret = (T) Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return ret;
        }

        /// <summary>
        /// End is exclusive; null means the array length and a negative end counts back from it, so
        /// length 10, offset 3 and end -2 copy indices 3 to 7.
        /// </summary>
        public static T[] Slice<T>(T[] array, int offset,
            int? end = null)
        {
            if (end == null)
            {
                end = array.Length;
            }

            if (end < 0)
            {
                end = array.Length + end;
            }
            
            int count = end.Value - offset;
            T[] result = new T[count];
            for (int index = 0; index < count; index++)
            {
                result[index] =
                    array[index + offset];
            }

            return result;
        }

        /// <summary>
        /// Changes the array in place and returns that same array, not a copy.
        /// </summary>
        public static T[] ConvertAll<T>(T[] data, ValueTransform<T, T> transform)
        {
            for (int i = 0; i < data.Length; i++)
            {
                T item = data[i];
                data[i] = transform(item);
            }

            return data;
        }
    }
}
