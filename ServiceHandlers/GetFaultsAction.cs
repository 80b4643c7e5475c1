/*
 * Reads the fault records from the current device connection and turns them into a table-shaped
 * response for the "getFaults" service action. Execute checks the connection held by the container
 * source, asks it for the faults and reports the outcome through the callback: OK with the table
 * on success, InternalServerError with an error key otherwise. BuildFaultsResponse sets the column
 * headers from the first record, fills one row per record, and attaches each record's parameters
 * as extra info, optionally renamed to translation keys.
 */
using System;
using System.Collections.Generic;
using System.Net;

using NativeBridge;
using IFaultRecord = App.SafetyConfig.FaultRecord;
using IFaultDetail = App.SafetyConfig.NamedValue;
namespace ServiceHandlers
{
	public class GetFaultsAction : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.Faults.GetFaultsRequest, Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse>
	{
		private readonly ContainerSource containerSource;

		private readonly ILogger logger;

		public GetFaultsAction(ContainerSource containerSource, ILogger logger)
            : base("getFaults", true)
		{
			this.containerSource = containerSource;
			this.logger = logger;
		}

		protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.Faults.GetFaultsRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback)
		{
			logger.Debug("Executing action {0}", this);
			// A missing connection is reported as InternalServerError with ERROR.NO_CONNECTION,
			// and the callback still receives an empty response object.
			if (containerSource.Connection != null)
			{
				// When TryReadFaults returns false, the faults list is not used and the call falls
				// through to the READFAULTS_FAILED error.
				if (containerSource.Connection.TryReadFaults(out IList<IFaultRecord> faults))
				{
					callback(HttpStatusCode.OK, BuildFaultsResponse(faults), null);
					return;
				}
				logger.Error("Failed to Read Faults");
				callback(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse(), ErrorFactory.CreateErrorMessages("ERROR.READFAULTS_FAILED"));
			}
			else
			{
				logger.Warn("No Connection!");
				callback(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse(), ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION"));
			}
		}

		/// <summary>
		/// Builds the response from the records in list order. A null or empty list gives a
		/// response with no headers and no rows.
		/// </summary>
		protected Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse BuildFaultsResponse(IList<IFaultRecord> faults)
		{
			Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse getFaultsResponse = new Safe.Adapter.ServiceInteraction.Payload.GetFaultsResponse();
			// Set to true once the first row exists. After that, the header list stays fixed at
			// six entries and later rows are placed by header index.
			bool flag = false;
			if (faults != null)
			{
				foreach (IFaultRecord item in faults)
				{
					Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics.FaultRow faultRow = new Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics.FaultRow();
					if (flag)
					{
						// Rows after the first start as one empty string per header, so the
						// indexed assignments below have a slot to write into.
						for (int i = 0; i < getFaultsResponse.Headers.Count; i++)
						{
							faultRow.Columns.Add("");
						}
					}
					if (!flag)
					{
						getFaultsResponse.Headers.Add("FAULTS.RECORDED");
						// A year of 1 is taken to mean no date was recorded, and the cell is left
						// empty.
						if (item.Date.Year > 1)
						{
							faultRow.Columns.Add(item.Date.ToString());
						}
						else
						{
							faultRow.Columns.Add("");
						}
						getFaultsResponse.Headers.Add("FAULTS.CODE");
						faultRow.Columns.Add(item.CodeValue);
						getFaultsResponse.Headers.Add("FAULTS.FAULT");
						faultRow.Columns.Add(item.FaultValue);
						getFaultsResponse.Headers.Add("FAULTS.TYPE");
						faultRow.Columns.Add(item.TypeValue);
						getFaultsResponse.Headers.Add("FAULTS.OPERATING_DAYS");
						// Gives, for example, "2 a, 15 d" when Years is 2 and Days is 15, or just
						// "15 d" when Years is 0.
						if (item.OperatingTime.Years > 0)
						{
							faultRow.Columns.Add(item.OperatingTime.Years + " a, " + item.OperatingTime.TimeValue.Days + " d");
						}
						else
						{
							faultRow.Columns.Add(item.OperatingTime.TimeValue.Days + " d");
						}
						getFaultsResponse.Headers.Add("FAULTS.OPERATING_HOURS");
						// Each part is padded to two digits, so 7 h 5 min 9 s becomes "07:05:09".
						faultRow.Columns.Add(item.OperatingTime.TimeValue.Hours.ToString("00") + ":" + item.OperatingTime.TimeValue.Minutes.ToString("00") + ":" + item.OperatingTime.TimeValue.Seconds.ToString("00"));
					}
					else
					{
						// The RECORDED slot is only overwritten when a date exists, so it keeps
						// its empty pre-filled value otherwise. The other columns are guarded by a
						// bounds check against the row length.
						int num = getFaultsResponse.Headers.IndexOf("FAULTS.RECORDED");
						if (item.Date.Year > 1)
						{
							faultRow.Columns[num] = item.Date.ToString();
						}
						num = getFaultsResponse.Headers.IndexOf("FAULTS.CODE");
						if (num < faultRow.Columns.Count)
						{
							faultRow.Columns[num] = item.CodeValue;
						}
						num = getFaultsResponse.Headers.IndexOf("FAULTS.FAULT");
						if (num < faultRow.Columns.Count)
						{
							faultRow.Columns[num] = item.FaultValue;
						}
						num = getFaultsResponse.Headers.IndexOf("FAULTS.TYPE");
						if (num < faultRow.Columns.Count)
						{
							faultRow.Columns[num] = item.TypeValue;
						}
						num = getFaultsResponse.Headers.IndexOf("FAULTS.OPERATING_DAYS");
						if (num < faultRow.Columns.Count)
						{
							if (item.OperatingTime.Years > 0)
							{
								faultRow.Columns[num] = item.OperatingTime.Years + " a, " + item.OperatingTime.TimeValue.Days + " d";
							}
							else
							{
								faultRow.Columns[num] = item.OperatingTime.TimeValue.Days + " d";
							}
						}
						num = getFaultsResponse.Headers.IndexOf("FAULTS.OPERATING_HOURS");
						if (num < faultRow.Columns.Count)
						{
							faultRow.Columns[num] = item.OperatingTime.TimeValue.Hours.ToString("00") + ":" + item.OperatingTime.TimeValue.Minutes.ToString("00") + ":" + item.OperatingTime.TimeValue.Seconds.ToString("00");
						}
					}
					// Each parameter becomes one FaultExtraInfo. Value and Unit are copied first,
					// and the switch below may replace Unit.
					foreach (IFaultDetail item2 in item.Parameters)
					{
						string name = item2.Name;
						Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics.FaultExtraInfo faultExtraInfo = new Safe.Adapter.ServiceInteraction.Payload.FaultDiagnostics.FaultExtraInfo();
						faultExtraInfo.Value = item2.Value;
						faultExtraInfo.Unit = item2.Unit;
						// With translation on, known parameter names become FAULTS.* keys. The
						// measurement names also get a UNIT.* key, so "MotorCurrent" ends up as
						// Name FAULTS.MOTOR_CURRENT and Unit UNIT.CURRENT, with its Value
						// unchanged.
						if (item.TranslationNeeded)
						{
							switch (name)
							{
							case "Ready":
								faultExtraInfo.Name = "FAULTS.READY";
								break;
							case "Run":
								faultExtraInfo.Name = "FAULTS.RUN";
								break;
							case "Direction":
								faultExtraInfo.Name = "FAULTS.DIRECTION";
								break;
							case "Fault":
								faultExtraInfo.Name = "FAULTS.FAULT";
								break;
							case "Warning":
								faultExtraInfo.Name = "FAULTS.WARNING";
								break;
							case "AtReference":
								faultExtraInfo.Name = "FAULTS.AT_REFERENCE";
								break;
							case "ZeroSpeed":
								faultExtraInfo.Name = "FAULTS.ZERO_SPEED";
								break;
							case "FreqOut":
								faultExtraInfo.Name = "FAULTS.OUTPUT_FREQUENCY";
								faultExtraInfo.Unit = "UNIT.FREQUENCY";
								break;
							case "MotorCurrent":
								faultExtraInfo.Name = "FAULTS.MOTOR_CURRENT";
								faultExtraInfo.Unit = "UNIT.CURRENT";
								break;
							case "MotorVoltage":
								faultExtraInfo.Name = "FAULTS.MOTOR_VOLTAGE";
								faultExtraInfo.Unit = "UNIT.VOLTAGE";
								break;
							case "MotorPower":
								faultExtraInfo.Name = "FAULTS.MOTOR_POWER";
								faultExtraInfo.Unit = "UNIT.PERCENTAGE";
								break;
							case "MotorTorque":
								faultExtraInfo.Name = "FAULTS.MOTOR_TORQUE";
								faultExtraInfo.Unit = "UNIT.PERCENTAGE";
								break;
							case "DCVoltage":
								faultExtraInfo.Name = "FAULTS.DC_VOLTAGE";
								faultExtraInfo.Unit = "UNIT.VOLTAGE";
								break;
							case "UnitTemperature":
								faultExtraInfo.Name = "FAULTS.UNIT_TEMPERATURE";
								faultExtraInfo.Unit = "UNIT.TEMPERATURE";
								break;
							case "Subcode":
								faultExtraInfo.Name = "FAULTS.SUBCODE";
								break;
							case "Module":
								faultExtraInfo.Name = "FAULTS.MODULE";
								break;
							case "Submodule":
								faultExtraInfo.Name = "FAULTS.SUBMODULE";
								break;
							case "Source":
								faultExtraInfo.Name = "FAULTS.SOURCE";
								break;
							case "FaultNumber":
								faultExtraInfo.Name = "FAULTS.FAULT_NUMBER";
								break;
							// Unknown names pass through unchanged, just as when no translation is
							// needed.
							default:
								faultExtraInfo.Name = item2.Name;
								break;
							}
						}
						else
						{
							faultExtraInfo.Name = item2.Name;
						}
						faultRow.ExtraInfo.Add(faultExtraInfo);
					}
					// The flag is set after the first row is complete, so that row alone decides
					// the header order for all later rows.
					flag = true;
					getFaultsResponse.Rows.Add(faultRow);
				}
				return getFaultsResponse;
			}
			return getFaultsResponse;
		}
	}
}
