/*
 * Kinds of container, where Default (zero) is the only one.
 */
namespace App.SafetyConfig
{
	public enum ContainerType
	{
		Default = 0
	}
}
