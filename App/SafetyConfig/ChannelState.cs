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

		// The names the real drives (004) use for an input's level and an output's state.
		On = Status_High,
		Off = Status_Low,
		Active = Status_High,
		NotActive = Status_Low,
	}
}
