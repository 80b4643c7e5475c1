namespace App.SafetyConfig
{
	public enum ChannelState
	{
		Ok = 0,
		Fault = 1
	}
}
