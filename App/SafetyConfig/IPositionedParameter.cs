/*
 * Pairs a parameter definition with X and Y positions held as doubles.
 */
using Safe.Core.Container;

namespace App.SafetyConfig
{
    public interface IPositionedParameter
    {
        IParameterDefinition Parameter { get; }
        double PositionX { get; }
        double PositionY { get; }
    }
}
