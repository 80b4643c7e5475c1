/*
 * A safety configuration subclass that adds a settable GeneralFields speed reading.
 */
namespace App.SafetyConfig
{
	public class ProjectConfig : SafetyConfiguration
	{
		public ProjectConfig()
		{
		}

		public SpeedReading GeneralFields { get; set; }
	}
}
