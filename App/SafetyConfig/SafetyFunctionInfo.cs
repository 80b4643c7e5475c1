/*
 * Holds a safety function's identifier, status and extra status information. The two-argument
 * constructor chains to the three-argument one and passes
 * ExtraSafetyFunctionStatusInfo.NotDefined, so callers who leave out the extra information get
 * NotDefined.
 */
using Safe.Core;
using Safe.Core.Monitoring;

namespace App.SafetyConfig
{
	public class SafetyFunctionInfo
	{
		public SafetyFunctionInfo(SafetyFunctionId id, SafetyFunctionStatus status)
			: this(id, status, ExtraSafetyFunctionStatusInfo.NotDefined)
		{
		}

		public SafetyFunctionInfo(SafetyFunctionId id, SafetyFunctionStatus status, ExtraSafetyFunctionStatusInfo extraInfo)
		{
			Id = id;
			Status = status;
			ExtraInfo = extraInfo;
		}

		public SafetyFunctionId Id { get; set; }
		public SafetyFunctionStatus Status { get; set; }
		public ExtraSafetyFunctionStatusInfo ExtraInfo { get; set; }
	}
}
