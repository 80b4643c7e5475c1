/*
 * Major and minor VseSw numbers, plus a release name.
 */
namespace App.SafetyConfig
{
	public interface IVersionInfo
	{
		int VseSwMinor { get; }
		int VseSwMajor { get; }
		string ReleaseName { get; }
	}
}
