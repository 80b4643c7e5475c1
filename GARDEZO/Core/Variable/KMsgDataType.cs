namespace GARDEZO.Core.Variable
{
    /// <summary>
    /// Enumerates the available bit depths of the Can.M Message ranks of defined Can.M Variables.
    /// </summary>
    public enum KMsgDataType
    {
        /// <summary>
        /// Not known
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 8 Byte (Double) Variable
        /// </summary>
        Double = 1,

        /// <summary>
        /// 4 Byte (Float) Variable
        /// </summary>
        Float = 2,

        /// <summary>
        /// 4 Byte (Float) Variable
        /// </summary>
        Real4 = 3,

        /// <summary>
        /// 4 Byte (U32) Variable
        /// </summary>
        UInt32 = 4,

        /// <summary>
        /// 1 Byte Bit-Masked Variable
        /// </summary>
        Bitmask = 5,

        /// <summary>
        /// Variable contains address of target content
        /// </summary>
        Pointer = 6,

        /// <summary>
        /// Data-type
        /// </summary>
        Max = 0x0FFFFFFF
    }
}
