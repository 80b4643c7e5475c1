namespace GARDEZO.Core.Common.Parameter
{
    /// <summary>
    /// Per the member comments, ID must be in the range 4 to 15 and match the firmware.
    /// VectorLength is FirstFreeOffset minus FirstOffset, so offsets 40 and 120 give 80 bytes used
    /// out of VectorSize allocated. VariableNum is the real count and VariableMaxNum the capacity.
    /// All counts and offsets are signed 16-bit.
    /// </summary>
    public interface IVectorDefinition
    {
        /// <summary>
        /// Vector identification (4 ... 15) must be match to FirmWare
        /// </summary>
        byte ID { get;}

        /// <summary>
        /// Vektor data type
        /// </summary>
        byte Type { get; }

        /// <summary>
        /// Length in bytes
        /// </summary>
        byte ItemLength { get; }

        /// <summary>
        /// Amount of items
        /// </summary>
        short VariableMaxNum { get; }

        /// <summary>
        /// Real amount of items
        /// </summary>
        short VariableNum { get; }

        /// <summary>
        /// Index in offset vector.
        /// </summary>
        short FirstIndex { get; }

        /// <summary>
        /// Index of the first free space in offset vector, (allways valid)
        /// </summary>
        short FirstFreeIndex { get; }

        /// <summary>
        /// Index of the last valid element in offset vector, (allways valid)
        /// </summary>
        short LastIndex { get; }

        /// <summary>
        /// Length of vector in bytes, FirstFreeOffset - FirstOffset
        /// </summary>
        short VectorLength { get; }

        /// <summary>
        /// Total amount of allocated memory of the vector in bytes
        /// </summary>
        short VectorSize { get; }

        /// <summary>
        /// Position in memory of the first element
        /// </summary>
        short FirstOffset { get; }

        /// <summary>
        /// Pointer to the first free position in memory
        /// </summary>
        short FirstFreeOffset { get; }

        /// <summary>
        /// Position in memory of the last valid element, (allways valid)
        /// </summary>
        short LastOffset { get; }
    }
}
