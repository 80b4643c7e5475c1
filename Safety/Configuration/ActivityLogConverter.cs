/*
 * Turns one recorded activity log item into a log record. Flag bits from the status groups become
 * a list of safety events, status group 9 becomes a list of six port states, and the item's error
 * becomes an error record. Six static latch fields keep state between calls, so acknowledge and
 * reset requests produce an event only on the item where their flag first turns on, not on every
 * later item that still has it set. Every caller shares that one set of latches, with no locking.
 * Items should therefore be converted in recorded order, and ResetLatches called before a new
 * sequence starts.
 */
using System;
using System.Collections.Generic;
using ActivityLogRecord = App.SafetyConfig.LogEntry;
using SafetyEvent = App.SafetyConfig.SafetyFunctionInfo;
using SafetyFunction = Safe.Core.SafetyFunctionId;
using SafetyStateKind = Safe.Core.SafetyFunctionStatus;
using SafetyVariant = Safe.Core.Monitoring.ExtraSafetyFunctionStatusInfo;
using ErrorRecord = App.SafetyConfig.ErrorInfo;
using DigitalInputState = App.SafetyConfig.PortStatus;
using DigitalChannel = App.SafetyConfig.PortKind;

namespace Safety.Configuration
{
    // Inside the namespace, so it stands before the catalog's global SignalLevel (an input mode).
    using SignalLevel = App.SafetyConfig.ChannelState;

    /// <summary>
    /// GARDEZO activity log conversion.
    /// </summary>
    internal static class ActivityLogConverter
    {
        /// <summary>
        /// Each acknowledge latch is true while its request flag was set in the last converted
        /// item. CreateActivityLogRecord sets it on the first item where the flag is on and clears
        /// it on the first item where the flag is off.
        /// </summary>
        public static bool AcknowledgeDinLatched;
        public static bool AcknowledgeDriveLatched;
        public static bool AcknowledgePlcLatched;
        /// <summary>
        /// Reset requests have their own latches, apart from the acknowledge latches. An
        /// acknowledge and a reset from the same source in one item each produce their own event.
        /// </summary>
        public static bool ResetDinLatched;
        public static bool ResetDriveLatched;
        public static bool ResetPlcLatched;

        /// <summary>
        /// Clears all six latches so that the next item with any request flag set gives an event.
        /// Without this, if the last item of a previous sequence had AcknowledgeRequestedDin set,
        /// the first item of a new sequence with that flag set would add no acknowledge event.
        /// </summary>
        public static void ResetLatches()
        {
            AcknowledgeDinLatched = false;
            AcknowledgeDriveLatched = false;
            AcknowledgePlcLatched = false;
            ResetDinLatched = false;
            ResetDriveLatched = false;
            ResetPlcLatched = false;
        }

        /// <summary>
        /// Builds the event list in a fixed order: status groups 1 to 8, then the idle flags, then
        /// the edge-detected acknowledge and reset requests. Each set flag adds one event, so an
        /// item can give no events or many, and the list follows the order of these checks rather
        /// than the group numbers. The method reads and updates the shared latches, so converting
        /// the same item twice can give different event lists.
        /// </summary>
        public static ActivityLogRecord CreateActivityLogRecord(GARDEZO.Core.Safety.ActivityLog.IActivityLogItem logItem)
        {
            List<SafetyEvent> events = new List<SafetyEvent>();

            GARDEZO.Core.Safety.ActivityLog.IActivityLogItem item = logItem;

            // The flags are spread over groups by function. For SLS, SQS, SS1, SS2, SSR and STO,
            // active is in group 5, reached in 7, DIN request in 1 and PLC request in 3. For SAR,
            // SDI, SMS and SSM the same four flags sit in groups 6, 8, 2 and 4. SBC and SOS are
            // read here only through their reached flags in group 8.
            if (item.SfStatus6.SarActivity) { events.Add(new SafetyEvent(SafetyFunction.Sar, SafetyStateKind.Active)); }
            if (item.SfStatus2.SarRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sar, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus4.SarRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sar, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus8.SarReached) { events.Add(new SafetyEvent(SafetyFunction.Sar, SafetyStateKind.Reached)); }
            if (item.SfStatus8.SbcReached) { events.Add(new SafetyEvent(SafetyFunction.Sbc, SafetyStateKind.Reached)); }
            // SDI events carry a direction variant, so minus and plus are separate events for the
            // same function, each with its own four flags.
            if (item.SfStatus6.SdiMinusActivity) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Active, SafetyVariant.SafeDirectionMinus)); }
            if (item.SfStatus8.SdiMinusReached) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Reached, SafetyVariant.SafeDirectionMinus)); }
            if (item.SfStatus2.SdiMinusRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.RequestedDin, SafetyVariant.SafeDirectionMinus)); }
            if (item.SfStatus4.SdiMinusRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.RequestedPlc, SafetyVariant.SafeDirectionMinus)); }
            if (item.SfStatus6.SdiPlusActivity) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Active, SafetyVariant.SafeDirectionPlus)); }
            if (item.SfStatus8.SdiPlusReached) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Reached, SafetyVariant.SafeDirectionPlus)); }
            if (item.SfStatus2.SdiPlusRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.RequestedDin, SafetyVariant.SafeDirectionPlus)); }
            if (item.SfStatus4.SdiPlusRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.RequestedPlc, SafetyVariant.SafeDirectionPlus)); }
            // SLS is split into three monitored-limit variants, and each limit reports active,
            // reached and both request kinds on its own.
            if (item.SfStatus5.Sls1Activity) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Active, SafetyVariant.MonitoredLimit1)); }
            if (item.SfStatus7.Sls1Reached) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Reached, SafetyVariant.MonitoredLimit1)); }
            if (item.SfStatus1.Sls1RequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedDin, SafetyVariant.MonitoredLimit1)); }
            if (item.SfStatus3.Sls1RequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedPlc, SafetyVariant.MonitoredLimit1)); }
            if (item.SfStatus5.Sls2Activity) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Active, SafetyVariant.MonitoredLimit2)); }
            if (item.SfStatus7.Sls2Reached) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Reached, SafetyVariant.MonitoredLimit2)); }
            if (item.SfStatus1.Sls2RequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedDin, SafetyVariant.MonitoredLimit2)); }
            if (item.SfStatus3.Sls2RequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedPlc, SafetyVariant.MonitoredLimit2)); }
            if (item.SfStatus5.Sls3Activity) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Active, SafetyVariant.MonitoredLimit3)); }
            if (item.SfStatus7.Sls3Reached) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Reached, SafetyVariant.MonitoredLimit3)); }
            if (item.SfStatus1.Sls3RequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedDin, SafetyVariant.MonitoredLimit3)); }
            if (item.SfStatus3.Sls3RequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.RequestedPlc, SafetyVariant.MonitoredLimit3)); }
            if (item.SfStatus6.SmsActivity) { events.Add(new SafetyEvent(SafetyFunction.Sms, SafetyStateKind.Active)); }
            if (item.SfStatus8.SmsReached) { events.Add(new SafetyEvent(SafetyFunction.Sms, SafetyStateKind.Reached)); }
            if (item.SfStatus2.SmsRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sms, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus4.SmsRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sms, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus8.SosReached) { events.Add(new SafetyEvent(SafetyFunction.Sos, SafetyStateKind.Reached)); }
            if (item.SfStatus5.SqsActivity) { events.Add(new SafetyEvent(SafetyFunction.Sqs, SafetyStateKind.Active)); }
            if (item.SfStatus7.SqsReached) { events.Add(new SafetyEvent(SafetyFunction.Sqs, SafetyStateKind.Reached)); }
            if (item.SfStatus1.SqsRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sqs, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus3.SqsRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sqs, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus5.Ss1Activity) { events.Add(new SafetyEvent(SafetyFunction.Ss1, SafetyStateKind.Active)); }
            if (item.SfStatus7.Ss1Reached) { events.Add(new SafetyEvent(SafetyFunction.Ss1, SafetyStateKind.Reached)); }
            if (item.SfStatus1.Ss1RequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Ss1, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus3.Ss1RequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Ss1, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus5.Ss2Activity) { events.Add(new SafetyEvent(SafetyFunction.Ss2, SafetyStateKind.Active)); }
            if (item.SfStatus7.Ss2Reached) { events.Add(new SafetyEvent(SafetyFunction.Ss2, SafetyStateKind.Reached)); }
            if (item.SfStatus1.Ss2RequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Ss2, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus3.Ss2RequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Ss2, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus5.SsrActivity) { events.Add(new SafetyEvent(SafetyFunction.Ssr, SafetyStateKind.Active)); }
            if (item.SfStatus7.SsrReached) { events.Add(new SafetyEvent(SafetyFunction.Ssr, SafetyStateKind.Reached)); }
            if (item.SfStatus1.SsrRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Ssr, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus3.SsrRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Ssr, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus5.StoActivity) { events.Add(new SafetyEvent(SafetyFunction.Sto, SafetyStateKind.Active)); }
            if (item.SfStatus7.StoReached) { events.Add(new SafetyEvent(SafetyFunction.Sto, SafetyStateKind.Reached)); }
            if (item.SfStatus1.StoRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Sto, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus3.StoRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Sto, SafetyStateKind.RequestedPlc)); }
            if (item.SfStatus6.SsmActivity) { events.Add(new SafetyEvent(SafetyFunction.Ssm, SafetyStateKind.Active)); }
            if (item.SfStatus8.SsmReached) { events.Add(new SafetyEvent(SafetyFunction.Ssm, SafetyStateKind.Reached)); }
            if (item.SfStatus2.SsmRequestedDin) { events.Add(new SafetyEvent(SafetyFunction.Ssm, SafetyStateKind.RequestedDin)); }
            if (item.SfStatus4.SsmRequestedPlc) { events.Add(new SafetyEvent(SafetyFunction.Ssm, SafetyStateKind.RequestedPlc)); }
            // Idle flags all come from IdleState. SDI idle keeps its direction variant, but SLS
            // idle is one event with no limit variant, unlike the SLS active and reached events
            // above.
            if (item.IdleState.SarIdle) { events.Add(new SafetyEvent(SafetyFunction.Sar, SafetyStateKind.Idle)); }
            if (item.IdleState.SdiMinusIdle) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Idle, SafetyVariant.SafeDirectionMinus)); }
            if (item.IdleState.SdiPlusIdle) { events.Add(new SafetyEvent(SafetyFunction.Sdi, SafetyStateKind.Idle, SafetyVariant.SafeDirectionPlus)); }
            if (item.IdleState.SlsIdle) { events.Add(new SafetyEvent(SafetyFunction.Sls, SafetyStateKind.Idle)); }
            if (item.IdleState.SmsIdle) { events.Add(new SafetyEvent(SafetyFunction.Sms, SafetyStateKind.Idle)); }
            if (item.IdleState.SosIdle) { events.Add(new SafetyEvent(SafetyFunction.Sos, SafetyStateKind.Idle)); }
            if (item.IdleState.SqsIdle) { events.Add(new SafetyEvent(SafetyFunction.Sqs, SafetyStateKind.Idle)); }
            if (item.IdleState.Ss1Idle) { events.Add(new SafetyEvent(SafetyFunction.Ss1, SafetyStateKind.Idle)); }
            if (item.IdleState.Ss2Idle) { events.Add(new SafetyEvent(SafetyFunction.Ss2, SafetyStateKind.Idle)); }

            // Rising-edge detection: the event is added only when the flag is set and the latch
            // was clear, and the latch is set at the same time. For four items with
            // AcknowledgeRequestedDin true, true, false, true, events come from the first and
            // fourth items only.
            if (item.SfStatus10.AcknowledgeRequestedDin)
            {
                if (AcknowledgeDinLatched == false)
                {
                    AcknowledgeDinLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Din, SafetyStateKind.RequestedDin, SafetyVariant.Acknowledge));
                }
            }
            else
            {
                // Clearing the latch whenever the flag is off re-arms it, so the next item with
                // the flag set gives a new event.
                AcknowledgeDinLatched = false;
            }

            // Same edge pattern for the drive source. Its event uses the Drive function with the
            // RequestedDrive state instead of a DIN or PLC state.
            if (item.SfStatus10.AcknowledgeRequestedDrive)
            {
                if (AcknowledgeDriveLatched == false)
                {
                    AcknowledgeDriveLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Drive, SafetyStateKind.RequestedDrive, SafetyVariant.Acknowledge));
                }
            }
            else
            {
                AcknowledgeDriveLatched = false;
            }

            // Same edge pattern for the PLC source, giving a Plc function event with the
            // RequestedPlc state.
            if (item.SfStatus10.AcknowledgeRequestedPlc)
            {
                if (AcknowledgePlcLatched == false)
                {
                    AcknowledgePlcLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Plc, SafetyStateKind.RequestedPlc, SafetyVariant.Acknowledge));
                }
            }
            else
            {
                AcknowledgePlcLatched = false;
            }

            // Reset requests follow the same pattern as acknowledge, with the Reset variant in
            // place of Acknowledge.
            if (item.SfStatus10.ResetRequestedDin)
            {
                if (ResetDinLatched == false)
                {
                    ResetDinLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Din, SafetyStateKind.RequestedDin, SafetyVariant.Reset));
                }
            }
            else
            {
                ResetDinLatched = false;
            }

            if (item.SfStatus10.ResetRequestedDrive)
            {
                if (ResetDriveLatched == false)
                {
                    ResetDriveLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Drive, SafetyStateKind.RequestedDrive, SafetyVariant.Reset));
                }
            }
            else
            {
                ResetDriveLatched = false;
            }

            if (item.SfStatus10.ResetRequestedPlc)
            {
                if (ResetPlcLatched == false)
                {
                    ResetPlcLatched = true;

                    events.Add(new SafetyEvent(SafetyFunction.Plc, SafetyStateKind.RequestedPlc, SafetyVariant.Reset));
                }
            }
            else
            {
                ResetPlcLatched = false;
            }

            // The timestamp, record number, DomState and PowerCycle pass through unchanged. The
            // event list may be empty when no flag is set and no request edge occurred.
            return new ActivityLogRecord(item.TimeStamp, events, BuildDigitalInputStates(item.SfStatus9), CreateErrorRecord(item.ErrorCode), item.RecordNumber, item.DomState, item.PowerCycle);
        }

        /// <summary>
        /// Always returns six entries in the fixed order Din1 to Din4, then Dout1 and Dout2, so the
        /// list includes two output channels as well as the four inputs. It is public and reads
        /// only its argument, so callers can use it apart from the latches.
        /// </summary>
        public static List<DigitalInputState> BuildDigitalInputStates(GARDEZO.Core.Safety.Monitoring.ISfStatus9 status)
        {
            List<DigitalInputState> inputStates = new List<DigitalInputState>();

            // The status bit is inverted: Din1State true gives Off and false gives On, and every
            // channel below maps the same way.
            inputStates.Add(new DigitalInputState(DigitalChannel.Din1, status.Din1State ? SignalLevel.Off : SignalLevel.On));
            inputStates.Add(new DigitalInputState(DigitalChannel.Din2, status.Din2State ? SignalLevel.Off : SignalLevel.On));
            inputStates.Add(new DigitalInputState(DigitalChannel.Din3, status.Din3State ? SignalLevel.Off : SignalLevel.On));
            inputStates.Add(new DigitalInputState(DigitalChannel.Din4, status.Din4State ? SignalLevel.Off : SignalLevel.On));
            inputStates.Add(new DigitalInputState(DigitalChannel.Dout1, status.Dout1State ? SignalLevel.Off : SignalLevel.On));
            inputStates.Add(new DigitalInputState(DigitalChannel.Dout2, status.Dout2State ? SignalLevel.Off : SignalLevel.On));

            return inputStates;
        }

        /// <summary>
        /// Copies the error fields into a new record. Source goes through Convert.ToByte, which
        /// throws OverflowException for a numeric value outside 0 to 255. Such a throw would abort
        /// the whole record built in CreateActivityLogRecord, after the latches have already been
        /// updated for that item.
        /// </summary>
        private static ErrorRecord CreateErrorRecord(GARDEZO.Core.Safety.Error.IError error)
        {
            return new ErrorRecord(error.ErrorInfo, error.ErrorNumber, Convert.ToByte(error.Source), error.ClassAndController);
        }
    }
}
