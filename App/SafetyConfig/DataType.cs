/*
 * The data types a value can take, numbered zero to six.
 */
namespace App.SafetyConfig
{
	public enum DataType
	{
		Bool = 0,
		Int = 1,
		Float = 2,
		Text = 3,
		Date = 4,
		Binary = 5,
		Enumeration = 6
	}
}
