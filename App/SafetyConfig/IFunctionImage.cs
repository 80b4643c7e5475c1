/*
 * An image file for a function, with its display conditions and positioned parameter hotspots.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IFunctionImage
	{
		string ImageFile { get; }
		IEnumerable<IConditionalParameter> Conditions { get; }
		IEnumerable<IPositionedParameter> ImageHotspots { get; }
	}
}
