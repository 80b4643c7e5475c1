/*
 * Orders SbC relative to Sto, where before is zero and after is one.
 */
namespace App.SafetyConfig
{
	public enum SbcTiming
	{
		SbCbeforeSto = 0,
		SbCafterSto = 1
	}
}
