namespace App.SafetyConfig
{
	public enum ChannelState
	{
		Ok = 0,
		Fault = 1,

		// The same values under the names the handlers (009) use.
		Status_High = Ok,
		Status_Low = Fault,
		H = Status_High,
	}
}
