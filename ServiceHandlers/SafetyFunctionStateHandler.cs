using System;
using System.Collections.Generic;
using NativeBridge;
using Safe.Core.Container;

namespace ServiceHandlers
{
    public class SafetyFunctionStateHandler : DriveCapabilities
    {
        private readonly ILogger _logger;


        public SafetyFunctionStateHandler(ILogger logger)
        {
            _logger = logger;
        }


        /// <summary>
        /// Maps event ids that have an ActiveSafetyFunctions counterpart; STO, SS1 and SBC are
        /// absent and must be handled before calling.
        /// </summary>
        private ActiveSafetyFunctions ConvertSafetyFunctionId(EventId id)
        {
            switch (id)
            {
                case EventId.SFC:
                    return ActiveSafetyFunctions.SFC;
                case EventId.SMS:
                    return ActiveSafetyFunctions.SMS;
                case EventId.SLS:
                    return ActiveSafetyFunctions.SLS;
                case EventId.SS2:
                    return ActiveSafetyFunctions.SS2;
                case EventId.SLA:
                    return ActiveSafetyFunctions.SLA;
                case EventId.SSM:
                    return ActiveSafetyFunctions.SSM;
                case EventId.SSR:
                    return ActiveSafetyFunctions.SSR;
                case EventId.SDI:
                    return ActiveSafetyFunctions.SDI;
                case EventId.SAR:
                    return ActiveSafetyFunctions.SAR;
                case EventId.SLP:
                    return ActiveSafetyFunctions.SLP;
                case EventId.SLI:
                    return ActiveSafetyFunctions.SLI;
                case EventId.SOS:
                    return ActiveSafetyFunctions.SOS;
                case EventId.Sqs:
                    return ActiveSafetyFunctions.SQS;
            }

            // Any unmapped id throws, which SetActiveSafetyFunctions turns into a false result.
            throw new Exception(string.Format("Unable to Convert SafetyFunctionId {0} enum to ActiveSafetyFunctions enum", id));
        }


        /// <summary>
        /// STO and SS1 always count as active, SBC comes from its own flag, and the rest are looked
        /// up in the project's list.
        /// </summary>
        public override bool IsSafetyFunctionActive(EventId safetyFunctionId, DriveEntry container)
        {
            var activeSf = new List<ActiveSafetyFunctions>(container.ActiveSafetyFunctions);

            switch (safetyFunctionId)
            {
                // STO and SS1, and the general, input/output and fieldbus settings, are part of
                // every project.
                case EventId.STO:
                case EventId.SS1:
                case EventId.General_Parameters:
                case EventId.Input_Output:
                case EventId.FieldBus:
                    return true;

                case EventId.SBC:
                    return container.SBC;

                default:
                    // An id with no mapping throws here instead of returning false.
                    return activeSf.Contains(ConvertSafetyFunctionId(safetyFunctionId));
            }
        }

        /// <summary>
        /// Sets the SBC flag and replaces the active list. Note that the caller's list is modified:
        /// STO, SS1 and SBC are removed from it.
        /// </summary>
        public override bool SetActiveSafetyFunctions(IList<EventId> safetyFunctionIds, DriveEntry container)
        {
            if (safetyFunctionIds.Contains(EventId.SBC))
            {
                container.SBC = true;
            }
            else
            {
                container.SBC = false;
            }
            // These ids are stored apart from the list or not at all, so they must go before
            // conversion or it would throw.
            var hasStoRemoved = safetyFunctionIds.Remove(EventId.STO);
            // List.Remove drops only the first occurrence, so a duplicated id would remain and
            // make conversion fail.
            var hasSs1Removed = safetyFunctionIds.Remove(EventId.SS1);
            var hasSbcRemoved = safetyFunctionIds.Remove(EventId.SBC);
            safetyFunctionIds.Remove(EventId.General_Parameters);
            safetyFunctionIds.Remove(EventId.Input_Output);
            safetyFunctionIds.Remove(EventId.FieldBus);

            var tempSafetyFuctions = new List<ActiveSafetyFunctions>();

            try
            {
                foreach (var asf in safetyFunctionIds)
                {
                    tempSafetyFuctions.Add(ConvertSafetyFunctionId(asf));
                }

                // Assigned only after every id converts, so a failure leaves the old list in
                // place, though SBC has already been updated.
                container.ActiveSafetyFunctions = tempSafetyFuctions;
            }
            catch (Exception e)
            {
                _logger.Warn("Failed to set active safety functions to container Exception: {0}", e);
                return false;
            }

            return true;
        }
    }
}
