/*
 * Lists numeric data type codes: scalar types 0–20, a range 800–899 marked by its two bounds, a
 * binary code, array codes and list markers 1019–1023. Each array code is 900 plus the code of its
 * element type; for example, Int16 is 3, so Int16Array is 903.
 */
namespace CommUtils
{
    public enum IECDataTypes
    {
        Undefined       = 0,     
        Bool            = 1,     
        SInt8           = 2,     
        Int16           = 3,     
        DInt32          = 4,     
        LInt64          = 5,
        USInt8          = 6,     
        UInt16          = 7,     
        UDInt32         = 8,     
        ULInt64         = 9,
        Real4           = 10,    
        LReal4          = 11,    
        Time            = 12,    
        Date            = 13,    
        TimeOfDay       = 14,    
        DateAndTime     = 15,    
        String          = 16,    
        Byte8           = 17,    
        Word16          = 18,    
        DWord32         = 19,    
        LWord64         = 20,

        /// <summary>
        /// Only the two bounds are named, so a code inside the range, such as 850, has no member of
        /// its own.
        /// </summary>
        ConstLenStringBegin = 800,
        ConstLenStringEnd   = 899,

        Binary          = 900,

	    SInt8Array      = 902,   
	    Int16Array      = 903,   
	    DInt32Array     = 904,
        USInt8Array     = 906,   
        UInt16Array     = 907,   
        UDInt32Array    = 908,
        Real4Array      = 910,

        Uuid            = 1019,  // <= COMMON_UUID
        Erased          = 1020,  // <= COMMON_ERASED
        List            = 1021,  // <= COMMON_LIST
        ProtectedList   = 1022,  // <= COMMON_PROTECTED_LIST
        EndOfList       = 1023   // <= COMMON_END_OF_LIST
    }
}
