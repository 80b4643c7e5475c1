/*
 * Exposes the presence of ActivityFlag.KE_SSR_FM_ForceMovementDone in an ActivityContext as a
 * boolean parameter. The Group3 id reads and writes OutGroup3, and the Group7 id reads and writes
 * OutGroup7. The constructor rejects every other id, and the read and write switches repeat that
 * mapping so both sides use one collection.
 */
using System.Collections.Generic;

namespace App.Settings
{
    internal class SsrActivity : BoolParameter
	{
		public SsrActivity(
			ParameterId2 parameterId,
			string parameterHandle,			
			IEnumerable<ICondition> transformations = null) : base(parameterId, null, parameterHandle, false, transformations)
		{
			// Validating here means a misconfigured id surfaces when the parameter is created, not
			// when a message is processed.
			switch (parameterId)
			{
				case ParameterId2.Group3SsrActivity:
				case ParameterId2.Group7SsrActivity:
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Constructing {0} with parameter id {1} not allowed", nameof(SsrActivity), parameterId));
			}
		}

		/// <summary>
		/// Each id is routed to the helper that edits its own collection, so a write never affects
		/// the other group.
		/// </summary>
		protected override void WriteBool(ActivityContext appMessage, bool parameterValue)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group3SsrActivity:
					SetSsrActivity(appMessage, parameterValue);
					break;
				case ParameterId2.Group7SsrActivity:
					SetSsrActivityBypassed(appMessage, parameterValue);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing SsrActivity parameter value with Id {0} not possible",ParameterId));
			}
		}

		/// <summary>
		/// Only this one flag is tested; other flags present in OutGroup3 or OutGroup7 do not
		/// change the result.
		/// </summary>
		protected override bool ReadBool(ActivityContext appMessage)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group3SsrActivity:
					return appMessage.OutGroup3.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone);				

				case ParameterId2.Group7SsrActivity:
					return appMessage.OutGroup7.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone);
					
				default:
					throw new System.InvalidOperationException(string.Format("Reading SsrActivity parameter value with Id {0} not possible", ParameterId));
			}
		}

		/// <summary>
		/// Writing true twice leaves one entry because of the Contains check, and writing false
		/// when the flag is absent does nothing.
		/// </summary>
		private void SetSsrActivity(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup3.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone))
					appMessage.OutGroup3.Add(ActivityFlag.KE_SSR_FM_ForceMovementDone);
			}
			else if (appMessage.OutGroup3.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone))
				appMessage.OutGroup3.Remove(ActivityFlag.KE_SSR_FM_ForceMovementDone);
		}

		/// <summary>
		/// Same logic as SetSsrActivity, applied to OutGroup7.
		/// </summary>
		private void SetSsrActivityBypassed(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup7.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone))
					appMessage.OutGroup7.Add(ActivityFlag.KE_SSR_FM_ForceMovementDone);
			}
			else if (appMessage.OutGroup7.Contains(ActivityFlag.KE_SSR_FM_ForceMovementDone))
				appMessage.OutGroup7.Remove(ActivityFlag.KE_SSR_FM_ForceMovementDone);
		}		
    }
}
