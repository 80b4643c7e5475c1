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

		// The same states under the names the real drives (004) give the PROFIsafe status.
		SFB_GOTO_VSE_FAULT = Status_Fault,
		SFB_COMMS_CRC = Status_Comm_Fault_Crc,
		SFB_COMMS_WATCHDOG = Status_Comm_Fault_WD,
		SFB_WAIT_RESTART_VSE = Status_Fail,
		UNDEFINED = Status_NotinUse,
		VSE_IN_SAFETY_CLIENT_MODE = Status_Connected,
	}
}
