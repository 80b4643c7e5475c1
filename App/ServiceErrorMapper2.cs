/*
 * Translates a numeric service error code into the ServiceError enumeration through a fixed table
 * of seven codes.
 */
namespace App
{
    internal static class ServiceErrorMapper2
    {
        internal static GARDEZO.Core.Common.Return.ServiceError MapServiceError(short errorCode)
        {
            switch (errorCode)
            {
                case 0x0A1: return GARDEZO.Core.Common.Return.ServiceError.Safety_CommReject;
                case 0x0A3: return GARDEZO.Core.Common.Return.ServiceError.Safety_NoVSEBoard;
                case 0x0CD: return GARDEZO.Core.Common.Return.ServiceError.Safety_Misc;
                case 0x0CE: return GARDEZO.Core.Common.Return.ServiceError.Safety_Timeout;
                case 0x0E1: return GARDEZO.Core.Common.Return.ServiceError.Safety_PrmNoSccs;
                case 0x0EA: return GARDEZO.Core.Common.Return.ServiceError.Safety_InvalidParamContainer;
                case 0x0EC: return GARDEZO.Core.Common.Return.ServiceError.Safety_Xor;
            }
            // Any code that is not listed, including zero and negative values, falls through to
            // Unknown instead of throwing, so callers always get a value.
            return GARDEZO.Core.Common.Return.ServiceError.Unknown;
        }
    }
}
