/*
 * Gives each FC data type a byte code. The values cluster at 0x01 to 0x0D (without 0x0B), 0x21 to
 * 0x23, 0x32 to 0x36 and 0x41 to 0x47, with Invalid at 0xFF.
 */
using System;

using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Variable
{
    /// <summary>
    ///     Represents the FC Data Types.
    /// </summary>
    public enum FcDataType
    {
        Undefined = 0x00,
        Boolean = 0x01,
        Int8 = 0x02,
        Int16 = 0x03,
        Int32 = 0x04,
        UInt8 = 0x05,
        UInt16 = 0x06,
        UInt32 = 0x07,
        Floatingpoint = 0x08,
        Text = 0x09,
        ByteString = 0x0A,
        Timeofday = 0x0C,
        TimeDifference = 0x0D,
        NormValueN2 = 0x21,
        NormValueN4 = 0x22,
        BitSequence = 0x23,
        Date = 0x32,
        TimeofdayWithoutDate = 0x34,
        TimeDifferenceWithDateIndication = 0x35,
        TimeDifferenceWithoutDateIndication = 0x36,
        Byte = 0x41,
        Word = 0x42,
        DoubleWord = 0x43,
        Error = 0x44,
        // Types without a standard code; the numbers only keep them apart.
        Union = 0x45,
        FieldOfBytes = 0x46,
        RawData = 0x47,
        /// <summary>
        /// 0xFF is 255, the largest value a byte can hold.
        /// </summary>
        Invalid = 0xFF,
        /// <summary>
        /// FcText is an alias for Text, both 0x09; because two names share the value, Enum.ToString
        /// may return either name.
        /// </summary>
        FcText = Text
    }
}
