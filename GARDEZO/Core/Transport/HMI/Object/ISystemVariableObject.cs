/*
 * Reads system variables by short index: plain values, energy values together with their counter
 * unit, and time counters. SysVarEnum names some of these indexes. Its values are not sorted:
 * OpDayCounter (24) is declared after MwhTripCounter (54).
 */
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface ISystemVariableObject {
        bool GetVariableByIndex(short index, out IVariableValue value);

        bool GetEnergyVariableByIndex(short index, out IVariableValue value, out EnergyCounterUnit unit);

        bool GetCounterVariableByIndex(short index, out ITimeCounterVariable value);
    }

    public enum SysVarEnum
    {
        SystemLoadVariable = 0,
        LastEventVariable = 6,
        EventCounterVariable = 7,
        FirmwareVersion = 20,
        FirmwareInterface = 27,
        MwhCounter = 51,
        MwhTripCounter = 54,
        OpDayCounter = 24,
        OpDayTripCounter = 56
    }
}
