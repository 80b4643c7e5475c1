using System;

using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    /// <summary>
    /// data type containing a bit filter of the visible array indices
    /// </summary>
    public class ArrayIndexMask : IParameterIndices
    {
        /// <summary>
        /// An array indicating which indices to show.
        /// </summary>
        private readonly byte[] _filter;

        /// <summary>
        /// True if the download response should update the 
        /// variable in the memory.
        /// </summary>
        private readonly bool _updateMemory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayIndexMask"/> class.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="updateMemory">Flag indicating if memory should be updated.</param>
        public ArrayIndexMask(byte[] filter, bool updateMemory = true)
        {
            // Bit n of the array, counting from the least significant bit of byte 0, marks array
            // index n as visible.
            _filter = filter;
            _updateMemory = updateMemory;
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public byte ErrorCode
        {
            get
            {
                // A fixed value returned for every mask; it does not come from any drive response.
                return 255;
            }
        }

        /// <summary>
        /// Indicates whether a specific index of the variable should be viewed.
        /// </summary>
        /// <param name="arrayIndex">The index.</param>
        /// <returns>A boolean indicating if the index should be shown.</returns>
        public bool GetIsVisible(ushort arrayIndex = 0)
        {
            // Selects the byte that holds the index's bit, e.g. index 13 lands in byte 1, bit 5.
            int bitNumber = (int)Math.Floor(arrayIndex / 8.0);
            
            // Indices beyond the end of the filter are hidden rather than raising an out-of-range
            // error.
            if (bitNumber >= _filter.Length)
            {
                return false;
            }

            // Shifts the byte right by the bit position and tests the lowest bit; for index 13
            // that means (_filter[1] >> 5) & 1.
            return ((_filter[bitNumber] >> (arrayIndex % 8)) & 1) == 1;
        }

        /// <summary>
        /// Gets the number of indices of the variable
        /// </summary>
        public byte NumberOfArrayIndices
        {
            get
            {
                // Eight indices per filter byte, e.g. 3 bytes give 24; the cast to byte wraps once
                // the filter is 32 bytes or longer.
                return (byte)(_filter.Length * 8);
            }
        }
    }
}
