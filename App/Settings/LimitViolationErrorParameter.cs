/*
 * Stores one boolean setting as the presence or absence of the flag (ViolationFlag)1 in a flag
 * collection on the ActivityContext. The parameter id picks the collection: id 156 uses OutGroup4
 * and id 189 uses OutGroup8. The constructor refuses any other id. Writing true adds the flag and
 * writing false removes it, and reading reports whether the flag is present.
 */
namespace App.Settings
{
	internal class LimitViolationErrorParameter : BoolParameter
	{
		private const ParameterId2 OpModeParameterId = (ParameterId2)156;
		private const ParameterId2 TriggerDisableParameterId = (ParameterId2)189;

		public LimitViolationErrorParameter(ParameterId2 parameterId, string name, System.Collections.Generic.IEnumerable<ICondition> conditions = null)
			: base(parameterId, null, name, false, conditions)
		{
			// The switches in WriteBool and ReadBool handle only these two ids, so any other id
			// fails here, when the object is created, rather than later on a read or write.
			if (parameterId != OpModeParameterId && parameterId != TriggerDisableParameterId)
			{
				throw new System.InvalidOperationException(string.Format("Constructing LimitViolationErrorInAnySafetyFunction with parameter id {0} not allowed", parameterId));
			}
		}

		protected override void WriteBool(ActivityContext container, bool value)
		{
			switch (ParameterId)
			{
				case OpModeParameterId:
					WriteParameterValueLimitViolationErrorInAnySafetyFunctionOPMODE(container, value);
					break;
				case TriggerDisableParameterId:
					WriteParameterValueLimitViolationErrorInAnySafetyFunctionTriggerDisable(container, value);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing LimitViolationErrorInAnySafetyFunction parameter value with {0} id is not possible", ParameterId));
			}
		}

		protected override bool ReadBool(ActivityContext container)
		{
			switch (ParameterId)
			{
				case OpModeParameterId:
					// The result is true only when the flag is in the collection, so a read after
					// writing true returns true, and a read after writing false returns false.
					return container.OutGroup4.Contains((ViolationFlag)1);
				case TriggerDisableParameterId:
					return container.OutGroup8.Contains((ViolationFlag)1);
				default:
					throw new System.InvalidOperationException(string.Format("Reading LimitViolationErrorInAnySafetyFunction parameter value with {0} id is not possible", ParameterId));
			}
		}

		private void WriteParameterValueLimitViolationErrorInAnySafetyFunctionOPMODE(ActivityContext container, bool value)
		{
			if (value)
			{
				// The Contains check means a repeated write of true adds nothing further, so one
				// flag stands for the setting however often it is written.
				if (!container.OutGroup4.Contains((ViolationFlag)1))
				{
					container.OutGroup4.Add((ViolationFlag)1);
				}
			}
			else
			{
				// Writing false when the flag is already absent leaves the collection untouched.
				if (container.OutGroup4.Contains((ViolationFlag)1))
				{
					container.OutGroup4.Remove((ViolationFlag)1);
				}
			}
		}

		private void WriteParameterValueLimitViolationErrorInAnySafetyFunctionTriggerDisable(ActivityContext container, bool value)
		{
			// Same add-or-remove pattern as the OPMODE writer, applied to OutGroup8 instead of
			// OutGroup4.
			if (value)
			{
				if (!container.OutGroup8.Contains((ViolationFlag)1))
				{
					container.OutGroup8.Add((ViolationFlag)1);
				}
			}
			else
			{
				if (container.OutGroup8.Contains((ViolationFlag)1))
				{
					container.OutGroup8.Remove((ViolationFlag)1);
				}
			}
		}
	}
}
