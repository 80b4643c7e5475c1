/*
 * Writes the activity log held in memory to a semicolon-separated CSV file at a path given in the
 * request, for the "saveActivityLog" service action. Execute checks the inputs and calls
 * SaveActivityLogCsv, which builds the text with localized headers and StatusFormatter output. It
 * then hands the text to WriteCsvFile, which writes it through the file stream provider.
 * SaveSafetyFunctionCsv builds a second layout, with one line per safety function, and uses the
 * same writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using NativeBridge;
using Safe.Core;
using DriveState = App.SafetyConfig.LogEntry;
using EventRecord = App.SafetyConfig.SafetyFunctionInfo;
using ActivityLogDetails = App.SafetyConfig.SafetyConfiguration;
using ActivityLogHolder = App.SafetyConfig.ActivityLogSet;
using IFileProvider = App.Background.IFileStreamProvider;
using FileOpenMode = System.IO.FileMode;
namespace ServiceHandlers
{
	public class SaveActivityLogAction : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogRequest, Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogResponse>
	{
		private readonly ActivityLogHolder activityLogHolder;

		private readonly IFileProvider fileProvider;

		private readonly ILocalizer localizer;

		private readonly ILogger logger;

		public SaveActivityLogAction(ActivityLogHolder activityLogHolder, IFileProvider fileProvider, ILocalizer localizer, ILogger logger)
            : base("saveActivityLog", true)
		{
			this.activityLogHolder = activityLogHolder;
			this.fileProvider = fileProvider;
			this.localizer = localizer;
			this.logger = logger;
		}

		protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback)
		{
			logger.Debug("Executing action {0}", this);
			// A missing path or missing log skips the write and leads to the same
			// InternalServerError as a failed write. The error message carries the requested path,
			// which may be null.
			if (request.FilePath != null && activityLogHolder.ActivityLog != null)
			{
				if (SaveActivityLogCsv(activityLogHolder.ActivityLog, request.FilePath))
				{
					callback(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogResponse(), null);
					return;
				}
			}
			else
			{
				logger.Warn("Empty request or filepath");
			}
			callback(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.ActivityLog.SaveActivityLogResponse(), new Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages
			{
				Errors = ErrorFactory.CreateMessageList("ERROR.SAVEACTIVITYLOG_FAILED", request.FilePath)
			});
		}

		/// <summary>
		/// Returns false only when the write fails. Exceptions thrown while formatting entries are
		/// not caught here.
		/// </summary>
		private bool SaveActivityLogCsv(IList<DriveState> entries, string filePath)
		{
			StringBuilder csv = new StringBuilder();
			string timeHeader = localizer.Translate("ACTIVITY_LOG.ACTIVITY_TIME");
			string requestedHeader = localizer.Translate("ACTIVITY_LOG.HEADER_REQUESTED");
			string activeHeader = localizer.Translate("ACTIVITY_LOG.HEADER_ACTIVE");
			string reachedHeader = localizer.Translate("ACTIVITY_LOG.HEADER_REACHED");
			string faultsHeader = localizer.Translate("ACTIVITY_LOG.FAULTS");
			string ioHeader = localizer.Translate("ACTIVITY_LOG.HEADER_IO");
			string extraHeader = localizer.Translate("ACTIVITY_LOG.HEADER_EXTRA");
			// Argument 0 is the separator, so the header reads
			// time;requested;active;reached;faults;io;extra.
			csv.AppendLine(string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}", ';', timeHeader, requestedHeader, activeHeader, reachedHeader, faultsHeader, ioHeader, extraHeader));
			foreach (DriveState item in entries)
			{
				string text = $"{item.Timestamp}";
				string text2 = StatusFormatter.FormatErrorCode(item.Error);
				// Each entry must be an ActivityLogDetails at runtime, otherwise the cast throws
				// InvalidCastException. A status with no group passes null to FormatEventIds.
				Dictionary<SafetyFunctionStatus, IList<EventRecord>> groups = StatusFormatter.GroupByStatus(((ActivityLogDetails)item).SafetyFunctions);
				string text3 = StatusFormatter.FormatEventIds(groups.ContainsKey(SafetyFunctionStatus.Active) ? groups[SafetyFunctionStatus.Active] : null);
				string text4 = StatusFormatter.FormatEventIds(groups.ContainsKey(SafetyFunctionStatus.Reached) ? groups[SafetyFunctionStatus.Reached] : null);
				string text5 = StatusFormatter.FormatDriveStatusSummary(groups, localizer);
				string text6 = StatusFormatter.FormatPortStates(((ActivityLogDetails)item).IoParameters);
				string text7 = StatusFormatter.FormatDomState(item, localizer);
				// The column order follows the header: the drive status summary sits under
				// "requested" and the formatted error code under "faults".
				csv.AppendLine(string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}", ';', text, text5, text3, text4, text2, text6, text7));
			}
			return WriteCsvFile(csv, filePath);
		}

		/// <summary>
		/// Any exception from opening or writing the file is logged and turned into a false result
		/// instead of propagating.
		/// </summary>
		private bool WriteCsvFile(StringBuilder csv, string filePath)
		{
			bool result = true;
			StreamWriter streamWriter = null;
			try
			{
				// FileMode.Create replaces an existing file at the path, so a failed write can
				// leave a truncated file behind.
				Stream stream = fileProvider.OpenStream(filePath, FileOpenMode.Create);
				streamWriter = new StreamWriter(stream);
				streamWriter.Write(csv.ToString());
				streamWriter.Flush();
			}
			catch (Exception ex)
			{
				logger.Error("Exception {0} occured while writing csv to {1}", ex, filePath);
				result = false;
			}
			finally
			{
				// Disposing the writer also closes the stream underneath. If opening the stream
				// threw, the writer is still null and nothing is disposed.
				streamWriter?.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Emits one line per safety function of each entry, with the columns function id,
		/// timestamp, status and error code, separated by ';' (argument 4).
		/// </summary>
		private bool SaveSafetyFunctionCsv(IList<DriveState> entries, string filePath)
		{
			StringBuilder csv = new StringBuilder();
			string functionHeader = localizer.Translate("ACTIVITY_LOG.FUNCTION");
			string timeHeader = localizer.Translate("ACTIVITY_LOG.ACTIVITY_TIME");
			string signalHeader = localizer.Translate("ACTIVITY_LOG.SIGNAL");
			string faultsHeader = localizer.Translate("ACTIVITY_LOG.FAULTS");
			csv.AppendLine(string.Format("{0}{4}{1}{4}{2}{4}{3}", functionHeader, timeHeader, signalHeader, faultsHeader, ';'));
			foreach (DriveState item in entries)
			{
				foreach (EventRecord safetyFunction in ((ActivityLogDetails)item).SafetyFunctions)
				{
					string text = $"{item.Timestamp}";
					string text2 = StatusFormatter.FormatErrorCode(item.Error);
					string text3 = StatusFormatter.FormatExtraInfo(safetyFunction.ExtraInfo);
					string text4 = safetyFunction.Id.ToString();
					string text5 = localizer.Translate(StatusFormatter.GetStatusLogKey(safetyFunction.Status, logger));
					// Non-empty extra info is appended in parentheses after the translated status,
					// giving "<status> (<extra>)".
					if (!string.IsNullOrEmpty(text3))
					{
						string format = "{0} ({1})";
						object[] array = new object[2];
						array[0] = text5;
						object[] array2 = array;
						array2[1] = text3;
						text5 = string.Format(format, array2);
					}
					csv.AppendLine(string.Format("{0}{4}{1}{4}{2}{4}{3}", text4, text, text5, text2, ';'));
				}
			}
			return WriteCsvFile(csv, filePath);
		}
	}
}
