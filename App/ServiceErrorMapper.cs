/*
 * Translates a numeric return value from a device service into the ServiceError enumeration.
 */
using GARDEZO.Core.Common.Return;

namespace App
{
  internal static class ServiceErrorMapper
  {
    /// <summary>
    /// A pure lookup with no state; for example, -9 gives NotFound.
    /// </summary>
    internal static ServiceError ToServiceError(short returnValue)
    {
      // The positive values 1, 2, 13 and 75 and the negative values -1 to -11 each have their own
      // entry. Any other number, including 0, maps to Unknown.
      switch (returnValue)
      {
        case 2:
          return ServiceError.Disconnected;

        case 1:
          return ServiceError.Timeout;

        case -1:
          return ServiceError.Error;

        case -2:
          return ServiceError.NotImplemented;

        case -3:
          return ServiceError.InUse;

        case -4:
          return ServiceError.BufferFull;

        case -5:
          return ServiceError.BufferEmpty;

        case -6:
          return ServiceError.OutOfLimits;

        case -7:
          return ServiceError.NotSupported;

        case -8:
          return ServiceError.Locked;

        case -9:
          return ServiceError.NotFound;

        case -10:
          return ServiceError.Readonly;

        case -11:
          return ServiceError.SizeMismatch;

        case 13:
          return ServiceError.ParameterLocked;

        case 75:
          return ServiceError.ParameterOutOfLimits;

        default:
          return ServiceError.Unknown;
      }
    }
  }
}
