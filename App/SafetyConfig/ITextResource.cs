/*
 * A resource whose content is exposed as a single text string.
 */
namespace App.SafetyConfig
{
	public interface ITextResource
	{
		string Text { get; }
	}
}
