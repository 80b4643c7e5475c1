/*
 * Links a boolean setting to whether ActivityFlag.SLS_1_ACTIVITY is in OutGroup3 or OutGroup7 of
 * an ActivityContext, with the parameter id picking the group. The constructor refuses every other
 * id. ReadBool checks for the flag, and WriteBool adds or removes it through a helper for each
 * group, so writing a value and reading it back through the same context returns that value.
 */
using System.Collections.Generic;
using System;



namespace App.Settings
{
    /// <summary>
/// Mapping für Parameter Sls1Activity
/// </summary>
    class Sls1Activity
    : BoolParameter
    {

        public Sls1Activity(ParameterId2 parameterId, String name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Group3Sls1Activity and Group7Sls1Activity are the only valid ids; anything else
            // throws InvalidOperationException.
            switch (parameterId)
            {
                case ParameterId2.Group3Sls1Activity:
                case ParameterId2.Group7Sls1Activity:
                    break;
                default:
                    throw new System.InvalidOperationException(String.Format("Constructing Sls1Activity with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Sends the value to the helper for OutGroup3 or OutGroup7, according to ParameterId.
        /// Other ids throw.
        /// </summary>
        protected override void WriteBool(ActivityContext context, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3Sls1Activity: 
                    SetOutGroup3(context, value);
                    return;
                case ParameterId2.Group7Sls1Activity: 
                    SetOutGroup7(context, value);
                    return;
                default: 
                    throw new System.InvalidOperationException(String.Format("Writing Sls1Activity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Reads the flag's presence in the group picked by ParameterId.
        /// </summary>
        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3Sls1Activity: 
                    return context.OutGroup3.Contains(ActivityFlag.SLS_1_ACTIVITY);
                case ParameterId2.Group7Sls1Activity: 
                    return context.OutGroup7.Contains(ActivityFlag.SLS_1_ACTIVITY);
                default: 
                    throw new System.InvalidOperationException(String.Format("Reading Sls1Activity parameter value with Id {0} not possible", ParameterId));
            }
        }

        void SetOutGroup3(ActivityContext context, bool value)
        {
            // The add runs only when SLS_1_ACTIVITY is absent and the removal only when it is
            // present. Writing true on a group that already has the flag changes nothing.
            if (value)
            {
                if (!context.OutGroup3.Contains(ActivityFlag.SLS_1_ACTIVITY))
                    context.OutGroup3.Add(ActivityFlag.SLS_1_ACTIVITY);
            }
            else
            {
                if (context.OutGroup3.Contains(ActivityFlag.SLS_1_ACTIVITY))
                    context.OutGroup3.Remove(ActivityFlag.SLS_1_ACTIVITY);
            }
        }

        void SetOutGroup7(ActivityContext context, bool value)
        {
            // Same guarded toggle as SetOutGroup3, applied to OutGroup7.
            if (value)
            {
                if (!context.OutGroup7.Contains(ActivityFlag.SLS_1_ACTIVITY))
                    context.OutGroup7.Add(ActivityFlag.SLS_1_ACTIVITY);
            }
            else
            {
                if (context.OutGroup7.Contains(ActivityFlag.SLS_1_ACTIVITY))
                    context.OutGroup7.Remove(ActivityFlag.SLS_1_ACTIVITY);
            }
        }
    }
}
