/*
 * Bit flags for a container's conditions, which can be combined with bitwise OR.
 */
using System;

namespace App.SafetyConfig
{
	[Flags]
	public enum ConditionFlags
	{
		None = 0,
		Enabled = 1,
		Inverted = 2,
		Latched = 4,
		Delayed = 8,
		Forced = 16
	}
}
