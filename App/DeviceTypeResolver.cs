/*
 * Maps an init object's system-software identification to a DeviceType, and offers a best-effort
 * device reset. ResolveDeviceType returns Unknown when no identification is available or its code
 * is not recognised. TryResetDevice swallows any exception and discards the reset result.
 */
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public static class DeviceTypeResolver
    {
        public static DeviceType ResolveDeviceType(IInitObject initObject)
         {
             IIdentificationStructure systemSoftwareIdentification;
             short deviceId;
             // If no SystemSoftware identification can be read, the type cannot be told, so
             // Unknown is returned.
             if (!initObject.GetDeviceData(TypeOfDevice.SystemSoftware, out systemSoftwareIdentification,
                 out deviceId))
             {
                 return DeviceType.Unknown;
             }

             // Matching is exact and case-sensitive, and two codes both map to V20. A null or
             // unlisted code matches no case and falls through to Unknown.
             switch (systemSoftwareIdentification.WelvoviaCode)
             {
                 case "AX.0.0.BUI.V100":
                     return DeviceType.V100;
                 case "AX.0.0.BUI.V10":
                     return DeviceType.V10;
                 case "AX.0.0.BUI.V20":
                 case "ASA.0.0.BUI.V20":
                     return DeviceType.V20;
                 case "DV0.00.BUI.NXP":
                     return DeviceType.NXP;
                 case "DV0.00.BUI.NXS":
                     return DeviceType.NXS;
                 case "DV0.00.BUI.NXL":
                     return DeviceType.NXL;

             }
            

             return DeviceType.Unknown;
         }

        /// <summary>
        /// Every exception is caught and the result is discarded, so the caller gets no signal
        /// whether the reset happened.
        /// </summary>
        public static void TryResetDevice(IInitObject initObject)
        {
            try
            {
                var result = initObject.ResetDevice();
            }
            catch
            {
            }
        }
    }
}
