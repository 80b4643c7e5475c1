/*
 * Lifecycle phases from Idle through Finished, numbered zero to four in order.
 */
namespace App.SafetyConfig
{
	public enum Phase
	{
		Idle = 0,
		Starting = 1,
		Running = 2,
		Stopping = 3,
		Finished = 4
	}
}
