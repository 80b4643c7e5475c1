/*
 * Exposes the safety functions of the wrapped ISafetyService: board, safety, version and
 * monitoring information, parameterization, sealed configuration containers, user passwords and
 * the activity log. Every method forwards its arguments unchanged, defaults included, and returns
 * the wrapped service's result as is. This class performs no checks of its own on passwords,
 * containers or call order.
 */
using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Safety.ActivityLog;

namespace GARDEZO.API.V0
{
    public class SafetyService : MappableBase<ISafetyService>
    {
        public SafetyService(ISafetyService original) : base(original)
        {
        }

        public IServiceReturn ChangeUserPassword(string password, UserLevel user, string newPassword)
        {
            // Both the current and the new password are passed through untouched; the outcome is
            // reported only in the returned IServiceReturn.
            return OriginalObject.ChangeUserPassword(password, user, newPassword);
        }

        public IServiceReturn<IBoardState> GetBoardState()
        {
            return OriginalObject.GetBoardState();
        }

        public IServiceReturn<ISafetyInfo> GetSafetyInfo()
        {
            return OriginalObject.GetSafetyInfo();
        }

        public IServiceReturn<IVersionInfo> GetVersionInfo()
        {
            return OriginalObject.GetVersionInfo();
        }

        public IServiceReturn<IMonitoringData> GetRunTimeMonitoringData()
        {
            return OriginalObject.GetRunTimeMonitoringData();
        }

        public IServiceReturn<IConfigurationDataContainer> StartParameterization(string password,
                                                                                 IConfigurationDataContainer container)
        {
            // Password and container go through unchanged; the container inside the result is
            // whatever the wrapped service supplies.
            return OriginalObject.StartParameterization(password, container);
        }

        public IServiceReturn<IConfigurationDataContainer> RequestSealedContainer(bool fromControl = false)
        {
            // fromControl defaults to false and is forwarded as given.
            return OriginalObject.RequestSealedContainer(fromControl);
        }

        public IServiceReturn RequestSealedingOfContainer()
        {
            return OriginalObject.RequestSealedingOfContainer();
        }

        public IServiceReturn EndParameterization()
        {
            return OriginalObject.EndParameterization();
        }

        public IServiceReturn TransferSealedContainer(string password, IConfigurationDataContainer container,
                                                      bool clearValidationInfo = false)
        {
            // clearValidationInfo defaults to false and is forwarded as given, together with the
            // password and container.
            return OriginalObject.TransferSealedContainer(password, container, clearValidationInfo);
        }

        public IConfigurationDataContainer CreateContainer(byte[] data = null, bool initDefaults = false,
                                                           int offset = 0)
        {
            // Returns the container directly rather than inside an IServiceReturn; with the
            // defaults the wrapped service gets null data, initDefaults false and offset 0.
            return OriginalObject.CreateContainer(data, initDefaults, offset);
        }

        /// <summary>
        /// Reads the nth last activity log entries.
        /// </summary>
        /// <param name="entryCount">The nth last entries. Starts with the youngest entry.</param>
        /// <returns></returns>
        public IServiceReturn<IList<IActivityLogItem>> ReadActivityLog(short entryCount)
        {
            // entryCount is a short and is passed on without any range check here.
            return OriginalObject.ReadActivityLog(entryCount);
        }

        /// <summary>
        /// Reads the activity log mask.
        /// </summary>
        /// <returns></returns>
        public IServiceReturn<IActivityLogMask> ReadActivityLogMask()
        {
            // The mask comes back inside the result exactly as the wrapped service supplies it.
            return OriginalObject.ReadActivityLogMask();
        }

        /// <summary>
        /// Writes the activity log mask.
        /// </summary>
        /// <param name="newMask">The new mask.</param>
        /// <returns></returns>
        public IServiceReturn<IActivityLogMask> WriteActivityLogMask(IActivityLogMask newMask)
        {
            // The new mask is forwarded unchanged, and the mask inside the result is whatever the
            // wrapped service returns.
            return OriginalObject.WriteActivityLogMask(newMask);
        }
    }
}
