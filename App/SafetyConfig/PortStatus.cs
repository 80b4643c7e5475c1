/*
 * Pairs a port with its channel state; the constructor chains this() so every field starts zeroed
 * before being assigned.
 */
namespace App.SafetyConfig
{
	public struct PortStatus
	{
		public PortStatus(PortKind port, ChannelState status) : this()
		{
			Port = port;
			Status = status;
		}

		public PortKind Port { get; set; }
		public ChannelState Status { get; set; }
	}
}
