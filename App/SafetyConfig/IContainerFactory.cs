/*
 * Creates safety configurations, either new and possibly empty, copied from another with optional
 * values, or built from bytes.
 */
using System;

namespace App.SafetyConfig
{
	public interface IContainerFactory
	{
		ISafetyConfiguration Create(bool empty = false);
		ISafetyConfiguration CreateFrom(ISafetyConfiguration source, bool keepValues = false);
		ISafetyConfiguration Create(byte[] data);
		Version DefaultContainerVersion { get; }
	}
}
