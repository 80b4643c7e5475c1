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
		Audit = 16
	}
}
