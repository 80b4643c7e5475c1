/*
 * A source that returns its content as a character array.
 */
namespace App.SafetyConfig
{
	public interface ICharSource
	{
		char[] ReadChars();
	}
}
