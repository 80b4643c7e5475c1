/*
 * Queries and sets device-level state, each with a short status: version, identification by device
 * number or by TypeOfDevice, the software package name, and the active application.
 * GetPowerUnitState, ResetDevice and GetFirmwareVectorDef report no status. The first returns a
 * PowerUnitState directly, and the other two return only a success flag.
 */
using System.Collections.Generic;

using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Parameter;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IInitObject
    {
        bool GetVersion(out byte version, out short status);

        bool GetDeviceData(ushort deviceNumber, out IIdentificationStructure identification, out short status);

        bool GetDeviceData(TypeOfDevice typeOfDevice, out IIdentificationStructure identification, out short status);

        bool GetSoftwarePackageName(out string name, out short status);

        bool SetSoftwarePackageName(string name, out short status);

        bool GetActiveApplication(out byte application, out byte directory, out short status);

        PowerUnitState GetPowerUnitState();

        bool ResetDevice();

        bool GetFirmwareVectorDef(out List<IVectorDefinition> vectorDefsList);

        bool SetActiveApplication(byte applicationNumber, out short status);
    }
}
