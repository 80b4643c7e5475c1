/*
 * Reads and writes power data by IPMVReference. It also reads power memory by unit, index and a
 * byte length, so a single call reads at most 255 bytes.
 */
using System;

using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IPowerUnitObject
    {
        bool WritePowerData(IPMVReference reference, byte[] value, out sbyte status);

        bool ReadPowerData(IPMVReference reference, out byte[] value, out sbyte status);

        bool ReadPowerMemory(byte powerUnitId, int index, byte length, out byte[] value, out SByte status);
    }
}
