/*
 * Results come wrapped in IServiceReturn. CreateVariableValue builds a value from a data type code
 * and optional bytes, a formatter and a reference. The Find methods resolve IMtnReference criteria
 * into IReference values, and IecDataType numbers IEC 61131 types.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Variable
{
    /// <summary>
    /// Reads, writes and finds the values of a device's variables.
    /// </summary>
    public interface IVariableValueService
    {
        /// <summary>
        /// data, offset and size default to null, 0 and 0, and formatter and reference default to
        /// null, so only dataType is required.
        /// </summary>
        IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null);

        IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0, string formatter = null);

        IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references, IList<ushort> dataTypes = null, IList<string> formatters = null);

        IServiceReturn SetVariableValue(IReference reference, IVariableValue value);

        IServiceReturn<IReference> FindVariableReference(IMtnReference criteria);

        IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria);
    }

    /// <summary>
    /// IEC 61131 data type numbers, in the order of the type table from Bool = 1.
    /// </summary>
    public enum IecDataType
    {
        Bool = 1,
        SInt8,
        Int16,
        DInt32,
        LInt64,
        USInt8,
        UInt16,
        UDInt32,
        ULInt64,
        Real4,
        LReal4,
        Time,
        Date,
        TimeOfDay,
        DateAndTime,
        String,
        Byte8,
        Word16,
        DWord32,
        LWord64,
        /// <summary>
        /// Unknown = 21 and Float = 22 follow LWord64 = 20; Real4 = 10 and String = 16 show the
        /// running count from Bool = 1.
        /// </summary>
        Unknown,
        Float
    }
}
