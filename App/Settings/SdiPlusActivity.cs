/*
 * Ties a boolean setting to whether ActivityFlag.SDI_PLUS_ACTIVITY is in OutGroup3 or OutGroup7 of
 * an ActivityContext, and the parameter id picks which one. Construction rejects every id except
 * the two matching ones. After that, ReadBool checks membership and WriteBool sets or clears the
 * flag through a helper for each group. The context is the only state, so reads and writes reflect
 * each other directly.
 */
using System.Collections.Generic;
using System;



namespace App.Settings
{
    /// <summary>
/// Mapping für Parameter SdiPlusActivity
/// </summary>
    class SdiPlusActivity
    : BoolParameter
    {

        public SdiPlusActivity(ParameterId2 parameterId, String name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Only Group3SdiPlusActivity and Group7SdiPlusActivity are allowed; any other id
            // throws InvalidOperationException during construction.
            switch (parameterId)
            {
                case ParameterId2.Group3SdiPlusActivity:
                case ParameterId2.Group7SdiPlusActivity:
                    break;
                default:
                    throw new System.InvalidOperationException(String.Format("Constructing SdiPlusActivity with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Picks the helper by ParameterId: Group3 goes to OutGroup3 and Group7 goes to OutGroup7.
        /// Any other id throws.
        /// </summary>
        protected override void WriteBool(ActivityContext context, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3SdiPlusActivity: 
                    SetOutGroup3(context, value);
                    return;
                case ParameterId2.Group7SdiPlusActivity: 
                    SetOutGroup7(context, value);
                    return;
                default: 
                    throw new System.InvalidOperationException(String.Format("Writing SdiPlusActivity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Returns whether the selected group currently holds SDI_PLUS_ACTIVITY.
        /// </summary>
        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3SdiPlusActivity: 
                    return context.OutGroup3.Contains(ActivityFlag.SDI_PLUS_ACTIVITY);
                case ParameterId2.Group7SdiPlusActivity: 
                    return context.OutGroup7.Contains(ActivityFlag.SDI_PLUS_ACTIVITY);
                default: 
                    throw new System.InvalidOperationException(String.Format("Reading SdiPlusActivity parameter value with Id {0} not possible", ParameterId));
            }
        }

        void SetOutGroup3(ActivityContext context, bool value)
        {
            // The flag is added only if it is missing and removed only if it is there. For
            // example, writing true, true and then false adds once, skips the second add and
            // removes once.
            if (value)
            {
                if (!context.OutGroup3.Contains(ActivityFlag.SDI_PLUS_ACTIVITY))
                    context.OutGroup3.Add(ActivityFlag.SDI_PLUS_ACTIVITY);
            }
            else
            {
                if (context.OutGroup3.Contains(ActivityFlag.SDI_PLUS_ACTIVITY))
                    context.OutGroup3.Remove(ActivityFlag.SDI_PLUS_ACTIVITY);
            }
        }

        void SetOutGroup7(ActivityContext context, bool value)
        {
            // Uses the same guarded toggle as SetOutGroup3, applied to OutGroup7.
            if (value)
            {
                if (!context.OutGroup7.Contains(ActivityFlag.SDI_PLUS_ACTIVITY))
                    context.OutGroup7.Add(ActivityFlag.SDI_PLUS_ACTIVITY);
            }
            else
            {
                if (context.OutGroup7.Contains(ActivityFlag.SDI_PLUS_ACTIVITY))
                    context.OutGroup7.Remove(ActivityFlag.SDI_PLUS_ACTIVITY);
            }
        }
    }
}
