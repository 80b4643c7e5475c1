/*
 * Diagnostic result codes, where values 4 and 5 have no name, so casting either gives an unnamed
 * member.
 */
namespace App.SafetyConfig
{
	public enum DiagnosticCode
	{
		Ok = 0,
		Timeout = 1,
		Overflow = 2,
		Mismatch = 3,
		Disconnected = 6,
		Overrun = 7,
		Invalid = 8,
		Unsupported = 9,
		Locked = 10,
		Expired = 11,
		Corrupt = 12,
		Busy = 13,
		Unknown = 14
	}
}
