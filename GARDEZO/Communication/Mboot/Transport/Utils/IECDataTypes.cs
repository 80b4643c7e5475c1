/*
 * A second copy of the data type code list with two extra codes, String251 and
 * FormattedOperatingTime. The codes match CommUtils.IECDataTypes, but the two are separate enum
 * types, so a value has to be cast to move between them.
 */
namespace GARDEZO.Communication.Mboot.Transport.Utils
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
		/// Falls between the scalar codes and the 800–899 range, and exists only in this copy.
		/// </summary>
		String251		= 253,

        ConstLenStringBegin = 800,
        ConstLenStringEnd   = 899,

		Binary          = 900,

        SInt8Array		= 902,  	
		Int16Array		= 903,  	
		DInt32Array		= 904,
        USInt8Array		= 906,  	
		UInt16Array		= 907,  	
		UDInt32Array	= 908,
		Real4Array		= 910,

		/// <summary>
		/// Sits above the array codes and below the list markers 1019–1023.
		/// </summary>
		FormattedOperatingTime	= 1000,


		Uuid			= 1019,  // <= COMMON_UUID
        Erased			= 1020,	//	<= COMMON_ERASED
        List			= 1021,	//	<= COMMON_LIST
        ProtectedList	= 1022,	//	<= COMMON_PROTECTED_LIST
        EndOfList		= 1023	//	<= COMMON_END_OF_LIST
	};
}
