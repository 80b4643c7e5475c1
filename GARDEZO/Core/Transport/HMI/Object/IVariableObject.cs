/*
 * Reads variable values by id, by index, by a list of either, or from a slot. It writes one value
 * each of those ways with a byte status. The single id and single index reads take
 * numberOfVariables, default 1, and return a list.
 */
using System.Collections.Generic;

using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IVariableObject
    {
        bool GetValuesById(short id, out IList<IVariableValue> values, short numberOfVariables = 1,
            ushort dataType = 0, string formatter = null);

        /// <summary>
        /// Both optional lists default to null, just as dataType defaults to 0 and formatter to
        /// null in the single reads.
        /// </summary>
        bool GetValuesByIds(IList<short> ids, out IList<IVariableValue> values,
            IList<ushort> dataTypes = null, IList<string> formatters = null);

        bool GetValuesByIndex(short index, out IList<IVariableValue> values, short numberOfVariables = 1,
            ushort dataType = 0, string formatter = null);

        bool GetValuesByIndexes(IList<short> indexes, out IList<IVariableValue> values,
            IList<ushort> dataTypes = null, IList<string> formatters = null);

        bool GetValueFromSlot(short index, byte slot, out IVariableValue value, ushort dataType = 0,
            string formatter = null);

        bool SetValueById(short id, IVariableValue value, out byte status);

        bool SetValueByIndex(short index, IVariableValue value, out byte status);

        bool SetValueToSlot(short index, byte slot, IVariableValue value, out byte status);
    }
}
