/*
 * Checks validity and translates keys into text.
 */
namespace App.SafetyConfig
{
	public interface IValidator
	{
		bool IsValid();
		string Translate(string key);
	}
}
