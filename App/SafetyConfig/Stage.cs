/*
 * Stages from Created to Closed, numbered zero to four in order.
 */
namespace App.SafetyConfig
{
	public enum Stage
	{
		Created = 0,
		Loaded = 1,
		Validated = 2,
		Applied = 3,
		Closed = 4
	}
}
