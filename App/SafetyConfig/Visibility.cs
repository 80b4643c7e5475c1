/*
 * Visibility, where Hidden is zero and Visible is one.
 */
namespace App.SafetyConfig
{
	public enum Visibility
	{
		Hidden = 0,
		Visible = 1
	}
}
