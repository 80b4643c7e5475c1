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
		Profibus = 3,

		// The same kinds under the names the simulated drives (005) and the handlers (009) use.
		// Serial links reach a drive by port name and baud rate, Ethernet links by address, and
		// Profibus links by port number and baud rate.
		Usb = Ethernet,
		Ipor = Profibus,
		GARDETRO = Serial,
		DERBY = Ethernet,
		SAFEBOX = Profibus,
		DOTSAFE = Unused,
		TCP = Serial,
		USB = Ethernet,
		SERIAL = Profibus,
		StaticSerial = Serial,
		SwivelNet = Ethernet,
		FileDrive = Profibus,
		MODBUS = Serial,
		NETWORK = Ethernet,
		TECHNICIAN = Unused,

		// The kinds the real drives' discovery (004) reports, paired as the scan handler (009)
		// pairs StaticSerial, FileDrive and SwivelNet (USB above).
		COM = Serial,
		DISK = Profibus,
		Unknown = Unused
	}
}
