/*
 * Exposes reading, writing and lookup of variable values by forwarding each call unchanged to the
 * wrapped ICachedVariableValueService. Optional arguments keep their defaults when omitted, and
 * results are returned exactly as that service produces them.
 */
using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable;

namespace GARDEZO.API.V0
{
    public class VariableService : MappableBase<ICachedVariableValueService>
    {
        public VariableService(ICachedVariableValueService original) : base(original)
        {
        }

        public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0,
                                                  string formatter = null, IReference reference = null)
        {
            // Returns the value object directly, not inside an IServiceReturn; with the defaults
            // the wrapped service gets null data, offset 0, size 0, and no formatter or reference.
            return OriginalObject.CreateVariableValue(dataType, data, offset, size, formatter, reference);
        }

        public IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0,
                                                               string formatter = null)
        {
            // dataType 0 and a null formatter are forwarded as given; this class attaches no
            // meaning to them.
            return OriginalObject.GetVariableValue(reference, dataType, formatter);
        }

        public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references,
                                                                       IList<ushort> dataTypes = null,
                                                                       IList<string> formatters = null)
        {
            // The optional dataTypes and formatters lists default to null and are forwarded
            // without checking that their lengths match references.
            return OriginalObject.GetVariableValues(references, dataTypes, formatters);
        }

        public IServiceReturn SetVariableValue(IReference reference, IVariableValue value)
        {
            // The value is passed through unchanged; success or failure is reported only in the
            // returned IServiceReturn.
            return OriginalObject.SetVariableValue(reference, value);
        }

        /// <summary>
        /// Searches in onboard-variables for all references of a PNU configured by subindex.
        /// </summary>
        /// <param name="criteria">The mtn-reference which should be used as criteria for the search.</param>
        /// <returns>
        /// All matching references.
        /// </returns>
        public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
        {
            // The criteria are forwarded unchanged, and the result holds the IReference the
            // wrapped service returns.
            return OriginalObject.FindVariableReference(criteria);
        }
    }
}
