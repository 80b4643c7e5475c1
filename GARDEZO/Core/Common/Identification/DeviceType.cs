// ReSharper disable InconsistentNaming

namespace GARDEZO.Core.Common.Identification
{
    /// <summary>
    /// Values are explicit; 0 means no device, and the others must stay fixed.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// No device.
        /// </summary>
        Unknown    = 0,

        /// <summary>
        /// NXP.
        /// </summary>
        NXP   = 1,

        /// <summary>
        /// NXL (SLAT).
        /// </summary>
        NXL   = 2,

        /// <summary>
        /// NXS (SLAT).
        /// </summary>
        NXS   = 3,

        /// <summary>
        /// WELVOVIA 10.
        /// </summary>
        V10   = 4,

        /// <summary>
        /// WELVOVIA 20.
        /// </summary>
        V20   = 5,

        /// <summary>
        /// WELVOVIA 100.
        /// </summary>
        V100  = 6,

        /// <summary>
        /// WELVOVIA 100 VLT.
        /// </summary>
        VLT   = 7,

        // The device kinds the safety side (004) asks for.
        Drive = 8,

        CIPSafety = 9,

        ApplicationSigma = 10
    }
}
