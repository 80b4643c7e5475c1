namespace App.SafetyConfig
{
	public enum PortKind
	{
		Digital = 0,
		Analog = 1,
		Counter = 2,
		Pulse = 3,
		Serial = 4,
		Ethernet = 5,
		Profinet = 6
	}
}
