/*
 * Provides the concrete variable types. StandardVariable and AlternateVariable add no members;
 * their type alone selects the format used by AbstractVariable.ToString. Every constructor passes
 * its arguments through unchanged.
 */
using GARDEZO.Core.Variable;
using GARDEZO.Core.Device;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using GARDEZO.Core.Common.Reference;

namespace App
{
    public class StandardVariable : ConcreteVariable
    {
        public StandardVariable(ushort variableDataType, uint variableAddress, short part1, short part2, short part3, string variableName)
            : base(variableDataType, variableAddress, part1, part2, part3, variableName) {
        }
    }

    public class AlternateVariable : ConcreteVariable
    {
        public AlternateVariable(ushort variableDataType, uint variableAddress, short part1, short part2, short part3, string variableName)
            : base(variableDataType, variableAddress, part1, part2, part3, variableName) {
        }
    }

    /// <summary>
    /// Not abstract, so an instance created directly as this type gets the default ToString format.
    /// </summary>
    public class ConcreteVariable : AbstractVariable
    {
        public ConcreteVariable(ushort variableDataType, uint variableAddress, short part1, short part2, short part3, string variableName)
            : base(variableDataType, variableAddress, part1, part2, part3, variableName) {
        }
    }
}
