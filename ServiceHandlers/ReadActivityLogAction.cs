/*
 * Serves the "readActivityLog" action. It clears the activity log cached on the injected log set,
 * reads a fresh log over the source's connection, caches it again and returns each entry as
 * formatted text. A missing connection answers 500 with ERROR.NO_CONNECTION, and a failed GetLog
 * answers 500 with ERROR.READACTIVITYLOG_FAILED. In both failure cases the cache stays null. All
 * per-field formatting is delegated to StatusFormatter, with the localizer passed where the output
 * depends on language.
 */
using NativeBridge;
using Safe.Core;
using DriveState = App.SafetyConfig.LogEntry;
using EventRecord = App.SafetyConfig.SafetyFunctionInfo;
using ActivityLogDetails = App.SafetyConfig.SafetyConfiguration;
using ActivityLogHolder = App.SafetyConfig.ActivityLogSet;
namespace ServiceHandlers
{
	using System.Collections.Generic;
	using System.Net;
	using Safe.Adapter.ServiceInteraction.Payload.ActivityLog;
	using Safe.Adapter.ServiceInteraction.Payload.Error;

	public class ReadActivityLogAction : ActionHandlerBase<ReadActivityLogRequest, ReadActivityLogResponse>
	{
		private readonly ContainerSource ActivityLogService;
		private readonly ActivityLogHolder PlcMemory;
		private readonly ILocalizer Localizer;
		private readonly ILogger Logger;

		public ReadActivityLogAction(ContainerSource activityLogService, ActivityLogHolder plcMemory, ILocalizer localizer, ILogger logger) 
			: base("readActivityLog", true, null)
		{
			this.ActivityLogService = activityLogService;
			this.PlcMemory = plcMemory;
			this.Localizer = localizer;
			this.Logger = logger;
		}

		protected override void Execute(ReadActivityLogRequest request, ResponseCallback<ReadActivityLogResponse, ErrorMessages> callback)
		{
			// The cache is cleared first so that a failed or disconnected read leaves no log
			// behind from an earlier call.
			this.PlcMemory.ActivityLog = null;
			this.Logger.Trace("Executing action {0}", this);

			if (this.ActivityLogService.Connection != null)
			{
				IList<DriveState> items;
				// GetLog reports success through its return value and fills items through the out
				// parameter. Items are cached and sent only when it succeeds.
				if (this.ActivityLogService.Connection.GetLog(out items))
				{
					this.PlcMemory.ActivityLog = items;
					callback(HttpStatusCode.OK, this.CreateResponse(items), null);
				}
				else
				{
					this.Logger.Error("Failed to Read ActivityLog");
					callback(HttpStatusCode.InternalServerError, new ReadActivityLogResponse(), ErrorFactory.CreateErrorMessages("ERROR.READACTIVITYLOG_FAILED", new string[0]));
				}
			}
			else
			{
				this.Logger.Error("No Connection!");
				callback(HttpStatusCode.InternalServerError, new ReadActivityLogResponse(), ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION", new string[0]));
			}
		}

		private ReadActivityLogResponse CreateResponse(IList<DriveState> activityLog)
		{
			var logItems = new List<ActivityLogResponseItem>();

			foreach (DriveState item in activityLog)
			{
				// Each entry's safety functions are grouped by status once so the Active and
				// Reached columns can each look up their own list. A status missing from the
				// dictionary is passed to FormatEventIds as null.
				var processedSafetyFunctions = StatusFormatter.GroupByStatus(item.SafetyFunctions);
				logItems.Add(new ActivityLogResponseItem
				{
					TimeStamp = string.Format("{0}", item.Timestamp),
					Error = StatusFormatter.FormatErrorCode(item.Error),
					Active = StatusFormatter.FormatEventIds(processedSafetyFunctions.ContainsKey(SafetyFunctionStatus.Active) ? processedSafetyFunctions[SafetyFunctionStatus.Active] : null),
					Reached = StatusFormatter.FormatEventIds(processedSafetyFunctions.ContainsKey(SafetyFunctionStatus.Reached) ? processedSafetyFunctions[SafetyFunctionStatus.Reached] : null),
					Reguested = StatusFormatter.FormatDriveStatusSummary(processedSafetyFunctions, this.Localizer),
					Io = StatusFormatter.FormatPortStates(item.IoParameters),
					Extra = StatusFormatter.FormatDomState(item, this.Localizer)
				});
			}

			// Entries keep the order in which GetLog returned them, so an empty log gives an OK
			// response with an empty item list.
			var response = new ReadActivityLogResponse
			{
				LogItems = logItems
			};

			return response;
		}
	}
}
