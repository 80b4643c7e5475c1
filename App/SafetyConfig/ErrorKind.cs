/*
 * Categories of error, from Generic at zero to Internal at ten.
 */
namespace App.SafetyConfig
{
	public enum ErrorKind
	{
		Generic = 0,
		Range = 1,
		Format = 2,
		Length = 3,
		Required = 4,
		Duplicate = 5,
		Reference = 6,
		Cycle = 7,
		Missing = 8,
		Locked = 9,
		Internal = 10
	}
}
