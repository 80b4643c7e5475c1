/*
 * Wraps DdcpParameterAddress without adding behavior: each of the five constructors passes its
 * arguments unchanged to the base constructor with the same shape, and the Obsolete attributes on
 * the type and on each constructor make the compiler warn callers and point them to the matching
 * IDrive.Reference factory method.
 */
using System;
using App;

namespace GARDEZO.API.Common
{
    [Obsolete("DeviceReference is obsolete. Use IDrive.Reference services factory methods instead!")]
    public class DeviceReference : DdcpParameterAddress
    {
        [Obsolete("DeviceReference is obsolete. Use IDrive.Reference.CreateHmiPowerUnitReference factory method instead!")]
        public DeviceReference(byte powerUnit, byte module, byte variable)
            : base(powerUnit, module, variable)
        {
        }

        /// <summary>
        /// Optional arguments default to index, setup and last index zero, with allIndices false,
        /// before reaching the base.
        /// </summary>
        [Obsolete("DeviceReference is obsolete. Use IDrive.Reference.CreateFcReference factory method instead!")]
        public DeviceReference(ushort parameterOrMenuNumber, byte parameterIndex = 0, byte parameterSetup = 0,
            byte lastParameterIndex = 0, bool allIndices = false)
            : base(parameterOrMenuNumber, parameterIndex, parameterSetup, lastParameterIndex, allIndices)
        {
        }

        [Obsolete("DeviceReference is obsolete. Use IDrive.Reference.CreateHmiIndexReference factory method instead!")]
        public DeviceReference(short index, bool isSystemIndex, byte slot = 0) : base(index, isSystemIndex, slot)
        {
        }

        [Obsolete("DeviceReference is obsolete. Use IDrive.Reference.CreateHmiIdentifierReference factory method instead!")]
        public DeviceReference(short identifier) : base(identifier)
        {
        }

        /// <summary>
        /// A call with only one short binds to the identifier constructor instead, because this one
        /// needs at least module and table.
        /// </summary>
        [Obsolete("DeviceReference is obsolete. Use IDrive.Reference.CreateHmiMtrReference factory method instead!")]
        public DeviceReference(short module, short table, short rowOrLanguage = 0)
            : base(module, table, rowOrLanguage)
        {
        }
    }
}
