using System;
using System.Collections.Generic;
using System.Text;

using NativeBridge;
using Safe.Core;
using DriveState = App.SafetyConfig.LogEntry;
using EventRecord = App.SafetyConfig.SafetyFunctionInfo;
using ActivityLogDetails = App.SafetyConfig.SafetyConfiguration;
using ActivityLogHolder = App.SafetyConfig.ActivityLogSet;
using ErrorCode = App.SafetyConfig.ErrorInfo;
using PortStatus = App.SafetyConfig.PortStatus;
using PortNumber = App.SafetyConfig.PortKind;
using PortState = App.SafetyConfig.ChannelState;
using ExtraInfoKind = Safe.Core.Monitoring.ExtraSafetyFunctionStatusInfo;
namespace ServiceHandlers
{
    /// <summary>
    /// Utility class for monitor modules
    /// </summary>
    internal static class StatusFormatter
    {
        /// <summary>
        /// Gets the language id of the SafetyFunctionStatus
        /// </summary>
        /// <param name="status">The SafetyFunctionStatus of the action which the id should be returned</param>
        /// <param name="logger">The logger</param>
        /// <returns>Language id of the SafetyFunctionStatus or string.Empty if not existing</returns>
        internal static string GetStatusLogKey(SafetyFunctionStatus status, ILogger logger)
        {
            // Acknowledge and Reset share one header key; Passive and any other status fall
            // through to the warning below.
            switch (status)
            {
                case SafetyFunctionStatus.Reached:
                    return "ACTIVITY_LOG.HEADER_REACHED";
                case SafetyFunctionStatus.Active:
                    return "ACTIVITY_LOG.HEADER_ACTIVE";
                case SafetyFunctionStatus.Idle:
                    return "MONITORING.FUNCTIONSTATE.IDLE";
                case SafetyFunctionStatus.Acknowledge:
                case SafetyFunctionStatus.Reset:
                    return "ACTIVITY_LOG.HEADER_REQUESTED";
            }

            logger.Warn(
                "No language Id defined for SafetyFunctionStatus {0}",
                status);

            // An empty key tells callers that no header exists for this status.
            return string.Empty;
        }
        
        /// <summary>
        /// Gets activities of safety option modules in a dictionary seperated by SafetyFunctionStatus
        /// </summary>
        /// <param name="activityLogs">List of safety option module activity logs</param>
        /// <returns>Activity Logs seperated by SafetyFunctionStatus</returns>
        public static Dictionary<SafetyFunctionStatus, IList<EventRecord>> GroupByStatus(IList<EventRecord> activityLogs)
        {
            // Keeps the order in which each status first appears, and within a status the order of
            // the input list; a null list throws.
            var logsByStatus = new Dictionary<SafetyFunctionStatus, IList<EventRecord>>();
            foreach (var activityLog in activityLogs)
            {
                if (!logsByStatus.ContainsKey(activityLog.Status))
                {
                    logsByStatus.Add(activityLog.Status, new List<EventRecord>());
                }

                logsByStatus[activityLog.Status].Add(activityLog);
            }

            return logsByStatus;
        }

        /// <summary>
        /// Gets the message of reset and acknowledge activity logs
        /// </summary>
        /// <param name="logsByStatus">List of safety option module activity logs</param>
        /// <param name="localizer">LocalizationService</param>
        /// <returns>Message of reset and acknowledge activity logs</returns>
        internal static string FormatDriveStatusSummary(Dictionary<SafetyFunctionStatus, IList<EventRecord>> logsByStatus, ILocalizer localizer)
        {
            // Missing statuses become empty lists, so callers need not check which groups are
            // present.
            var resetLogs = logsByStatus.ContainsKey(SafetyFunctionStatus.Reset) ? logsByStatus[SafetyFunctionStatus.Reset] : new List<EventRecord>();
            
            var acknowledgeLogs = logsByStatus.ContainsKey(SafetyFunctionStatus.Acknowledge) ? logsByStatus[SafetyFunctionStatus.Acknowledge] : new List<EventRecord>();

            var passiveLogs = logsByStatus.ContainsKey(SafetyFunctionStatus.Passive) ? logsByStatus[SafetyFunctionStatus.Passive] : new List<EventRecord>();
            var allLogs = new List<EventRecord>();
           
            allLogs.AddRange(resetLogs);
            allLogs.AddRange(acknowledgeLogs);
            // Event ids are taken only from reset and acknowledge logs; passive logs are added
            // after this call, so they add messages but never ids.
            var eventIds = FormatEventIds(allLogs);
            allLogs.AddRange(passiveLogs);
            var messages = FormatResetAcknowledgeMessages(allLogs, localizer);

            // Trim removes the leading or trailing separator when either part is empty, for
            // example ", Msg" becomes "Msg".
            return string.Format("{0}, {1}", eventIds, messages).Trim(',', ' ');
        }

        /// <summary>
        /// Gets the localized reset and acknowledge messages of activity logs
        /// </summary>
        /// <param name="activityLogs">List of activity logs</param>
        /// <param name="localizer">The LocalizationService</param>
        /// <returns>Localized reset and acknowledge messages</returns>
        private static string FormatResetAcknowledgeMessages(IList<EventRecord> activityLogs, ILocalizer localizer)
        {
            var builder = new StringBuilder();
            if (activityLogs != null)
            {
                foreach (var activityLog in activityLogs)
                {
                    var messageKey = GetResetAcknowledgeKey(activityLog);

                    if (!string.IsNullOrEmpty(messageKey))
                    {
                        // Each message gets a ", " suffix; TrimEnd(',') leaves the trailing space,
                        // which the caller's Trim removes.
                        builder.Append(string.Format("{0}, ", localizer.Translate(messageKey)));
                    }
                }
            }

            return builder.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Gets the port status message for a list of port states
        /// </summary>
        /// <param name="portStatuses">List of port states</param>
        /// <returns>Port status message</returns>
        internal static string FormatPortStates(IList<PortStatus> portStatuses)
        {
            // Only the first status seen for each port counts; later duplicates are ignored.
            var portStates = new Dictionary<PortNumber, bool>();
            
            foreach (var portStatus in portStatuses)
            {
                if (!portStates.ContainsKey(portStatus.Port))
                {
                    portStates.Add(portStatus.Port, portStatus.Status == PortState.H);
                }
            }
            
            // Output is T1,T2,I1,I2/O1,O2 with 1 for high and 0 for low or missing, for example
            // "1,0,1,0/0,1".
            return string.Format(
                "{0},{1},{2},{3}/{4},{5}",
                portStates.ContainsKey(PortNumber.T1) ? Convert.ToInt32(portStates[PortNumber.T1]) : 0,
                portStates.ContainsKey(PortNumber.T2) ? Convert.ToInt32(portStates[PortNumber.T2]) : 0,
                portStates.ContainsKey(PortNumber.I1) ? Convert.ToInt32(portStates[PortNumber.I1]) : 0,
                portStates.ContainsKey(PortNumber.I2) ? Convert.ToInt32(portStates[PortNumber.I2]) : 0,
                portStates.ContainsKey(PortNumber.O1) ? Convert.ToInt32(portStates[PortNumber.O1]) : 0,
                portStates.ContainsKey(PortNumber.O2) ? Convert.ToInt32(portStates[PortNumber.O2]) : 0);
        }

        /// <summary>
        /// Gets the devices controller status message
        /// </summary>
        /// <param name="driveState">Device controller state</param>
        /// <param name="localizer">LocalizationService</param>
        /// <returns>Device controller state message</returns>
        internal static string FormatDomState(DriveState driveState, ILocalizer localizer)
        {
            if (driveState.Reboot)
            {
                // X2 prints at least two hex digits, for example a state of 10 gives "DOM=0x0A".
                return string.Format("{0}=0x{1:X2}, {2}", "DOM", driveState.DomState, localizer.Translate("ACTIVITY_LOG.POWERCYCLE"));
            }

            return string.Format("{0}=0x{1:X2}", "DOM", driveState.DomState);
        }

        /// <summary>
        /// Gets the safety option module activity log message
        /// </summary>
        /// <param name="activityLog">Safety option module activity log</param>
        /// <returns>Safety option module activity log message</returns>
        private static string GetResetAcknowledgeKey(EventRecord activityLog)
        {
            // Only these three input modules produce reset or acknowledge messages; every other id
            // returns an empty key.
            if (activityLog.Id == EventId.Input_Module_4 || activityLog.Id == EventId.Input_Module_5 || activityLog.Id == EventId.Input_Module_3)
            {
                switch (activityLog.Status)
                {
                    // For these modules the key depends on the status and on whether the extra
                    // info is Success or Fail; any other extra info gives no key.
                    case SafetyFunctionStatus.Acknowledge:

                        if (activityLog.ExtraInfo == ExtraInfoKind.Success)
                        {
                            return "ACTIVITY_LOG.ACK_DIN";
                        }

                        if (activityLog.ExtraInfo == ExtraInfoKind.Fail)
                        {
                            return "ACTIVITY_LOG.RESET_DIN";
                        }

                        break;
                    case SafetyFunctionStatus.Reset:

                        if (activityLog.ExtraInfo == ExtraInfoKind.Success)
                        {
                            return "ACTIVITY_LOG.ACK_PLC";
                        }

                        if (activityLog.ExtraInfo == ExtraInfoKind.Fail)
                        {
                            return "ACTIVITY_LOG.RESET_PLC";
                        }

                        break;
                    case SafetyFunctionStatus.Passive:

                        if (activityLog.ExtraInfo == ExtraInfoKind.Success)
                        {
                            return "ACTIVITY_LOG.ACK_DRIVE";
                        }

                        if (activityLog.ExtraInfo == ExtraInfoKind.Fail)
                        {
                            return "ACTIVITY_LOG.RESET_DRIVE";
                        }

                        break;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the completed activity logs as message
        /// </summary>
        /// <param name="activityLogs">List of activity logs</param>
        /// <returns>Completed activity logs</returns>
        internal static string FormatEventIds(IList<EventRecord> activityLogs)
        {
            var builder = new StringBuilder();
            if (activityLogs != null)
            {
                foreach (var activityLog in activityLogs)
                {
                    // Skips the modules that are reported through messages, and the reversal
                    // protection event, so they never show up as ids.
                    if (activityLog.Id != EventId.Input_Module_4 && activityLog.Id != EventId.Reversal_Protection &&
                       (activityLog.Id != EventId.Input_Module_3 && activityLog.Id != EventId.Input_Module_5))
                    {
                        // With Input_1 the event id itself is shown, because FormatExtraInfo would
                        // give an empty string for it.
                        if (activityLog.ExtraInfo != ExtraInfoKind.Input_1)
                        {
                            builder.Append(string.Format("{0},", FormatExtraInfo(activityLog.ExtraInfo)));
                        }
                        else
                        {
                            builder.Append(string.Format("{0},", activityLog.Id));
                        }
                    }
                }
            }

            return builder.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Gets the display info for from the ExtraInfo of safety opation module activity logs
        /// </summary>
        /// <param name="extraInfo">ExtraInfo of safety option module activity logs</param>
        /// <returns>String represenation of the given extra info</returns>
        internal static string FormatExtraInfo(ExtraInfoKind extraInfo)
        {
            if (extraInfo != ExtraInfoKind.Input_1)
            {
                if (extraInfo == ExtraInfoKind.Feedback_Loop)
                {
                    // Feedback loop and the inputs 3 and 4 function are both shown under the
                    // Input_Module_2 name, marked by a + or - suffix.
                    return string.Format("{0}+", EventId.Input_Module_2);
                }

                if (extraInfo == ExtraInfoKind.Safety_Function_for_Inputs_3_and_4)
                {
                    return string.Format("{0}-", EventId.Input_Module_2);
                }

                return extraInfo.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the error message from the dcu error
        /// </summary>
        /// <param name="errorCode">Model of the dcu error</param>
        /// <returns>String represenation of the given error</returns>
        internal static string FormatErrorCode(ErrorCode errorCode)
        {
            // An all-zero error code means there is no error, so nothing is shown.
            if (errorCode.ClassAndSrcController == 0 && errorCode.ErrorSource == 0 && errorCode.Number == 0 && errorCode.Info == 0)
            {
                return string.Empty;
            }

            // The number shows source.number followed by all four bytes as hex, for example
            // 1,2,3,4 gives "2.3 - 0x01020304"; values above 255 give more than two digits.
            return string.Format("{1}.{2} - 0x{0:X2}{1:X2}{2:X2}{3:X2}", errorCode.ClassAndSrcController, errorCode.ErrorSource, errorCode.Number, errorCode.Info);
        }
    }
}
