namespace App.SafetyConfig
{
	public enum DataLinkKind
	{
		/// <summary>
		/// The zero value is Unused, so a default-initialised field reads as no link.
		/// </summary>
		Unused = 0,
		Serial = 1,
		Ethernet = 2,
		Profibus = 3
	}
}
