/*
 * Turns the presence of ActivityFlag.KE_STO in an ActivityContext output collection into a boolean
 * parameter. The Group3 id maps to OutGroup3 and the Group7 id maps to OutGroup7. The constructor
 * allows only these two ids, and ReadBool and WriteBool switch on the same id.
 */
using System.Collections.Generic;

namespace App.Settings
{
    public class StoActivity : BoolParameter
	{
		public StoActivity(
			ParameterId2 parameterId,
			string parameterHandle,			
			IEnumerable<ICondition> transformations = null) : base(parameterId, null, parameterHandle, false, transformations)
		{
			// Any other id is rejected at construction with InvalidOperationException.
			switch (parameterId)
			{
				case ParameterId2.Group3StoActivity:
				case ParameterId2.Group7StoActivity:
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Constructing {0} with parameter id {1} not allowed", nameof(StoActivity), parameterId));
			}
		}

		/// <summary>
		/// Writes go only to the collection chosen by the id; the other group's collection keeps
		/// whatever it held.
		/// </summary>
		protected override void WriteBool(ActivityContext appMessage, bool parameterValue)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group3StoActivity:
					SetStoActivity(appMessage, parameterValue);
					break;
				case ParameterId2.Group7StoActivity:
					SetStoActivityBypassed(appMessage, parameterValue);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing StoActivity parameter value with Id {0} not possible",ParameterId));
			}
		}

		/// <summary>
		/// Returns true exactly when KE_STO is in the chosen collection.
		/// </summary>
		protected override bool ReadBool(ActivityContext appMessage)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group3StoActivity:
					return appMessage.OutGroup3.Contains(ActivityFlag.KE_STO);				

				case ParameterId2.Group7StoActivity:
					return appMessage.OutGroup7.Contains(ActivityFlag.KE_STO);
					
				default:
					throw new System.InvalidOperationException(string.Format("Reading StoActivity parameter value with Id {0} not possible", ParameterId));
			}
		}

		/// <summary>
		/// Adds KE_STO only if missing and removes it only if present, so repeated writes of the
		/// same value are harmless.
		/// </summary>
		private void SetStoActivity(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup3.Contains(ActivityFlag.KE_STO))
					appMessage.OutGroup3.Add(ActivityFlag.KE_STO);
			}
			else if (appMessage.OutGroup3.Contains(ActivityFlag.KE_STO))
				appMessage.OutGroup3.Remove(ActivityFlag.KE_STO);
		}

		/// <summary>
		/// Same logic as SetStoActivity, applied to OutGroup7.
		/// </summary>
		private void SetStoActivityBypassed(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup7.Contains(ActivityFlag.KE_STO))
					appMessage.OutGroup7.Add(ActivityFlag.KE_STO);
			}
			else if (appMessage.OutGroup7.Contains(ActivityFlag.KE_STO))
				appMessage.OutGroup7.Remove(ActivityFlag.KE_STO);
		}
    }
}
