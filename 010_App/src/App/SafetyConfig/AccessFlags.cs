namespace App.SafetyConfig
{
	/// <summary>
	/// The values are powers of two, but without [Flags] combinations print as numbers.
	/// </summary>
	public enum AccessFlags
	{
		None = 0,
		Read = 1,
		Write = 2,
		Execute = 4,
		Admin = 8,
		Audit = 16,

		// The fieldbus states a speed reading carries, under the names the handlers (009) use.
		Status_Fault = None,
		Status_Comm_Fault_Crc = Read,
		Status_Comm_Fault_WD = Write,
		Status_Fail = Execute,
		Status_NotinUse = Admin,
		Status_Connected = Audit,
	}
}
