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
		Profinet = 6,

		// The same values under the names the handlers (009) use.
		DIN1 = Digital,
		DIN2 = Analog,
		DIN3 = Counter,
		DIN4 = Pulse,
		DOUT1 = Serial,
		DOUT2 = Ethernet,
		STOOUT = Profinet,
		T1 = DIN1,
		T2 = DIN2,
		I1 = DIN3,
		I2 = DIN4,
		O1 = DOUT1,
		O2 = DOUT2,

		// The names the real drives (004) give the inputs and outputs of the safety board.
		Din1 = DIN1,
		Din2 = DIN2,
		Din3 = DIN3,
		Din4 = DIN4,
		Dout1 = DOUT1,
		Dout2 = DOUT2,
		SafeTorqueOff = STOOUT,
	}
}
