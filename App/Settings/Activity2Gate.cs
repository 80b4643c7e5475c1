/*
 * Exposes one flag, Sls2Activated, in either the OutGroup3 or the OutGroup7 collection of an
 * ActivityContext as a boolean parameter. The constructor fixes which group an instance serves by
 * accepting only Group3Sls2Activity or Group7Sls2Activity. ReadBool and WriteBool then switch on
 * that same id to pick the group. Reading tests whether the flag is present; writing true adds it,
 * writing false removes it, and other members of the group are left untouched.
 */
using System;
using System.Collections.Generic;
namespace App.Settings
{
    internal class Activity2Gate : BoolParameter
    {
        public Activity2Gate(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Rejecting every other id here keeps each instance tied to one of the two groups that
            // the read and write switches below know how to handle.
            switch (parameterId)
            {
            case ParameterId2.Group7Sls2Activity:
            case ParameterId2.Group3Sls2Activity:
                return;
            default:
                throw (new InvalidOperationException(String.Format("Constructing Sls2Activity with parameter id {0} not allowed", parameterId)));
            }
        }
        /// <summary>
        /// For example, an instance built with Group7Sls2Activity and written with true goes to
        /// WriteGroup7, which adds the flag to OutGroup7.
        /// </summary>
        protected override void WriteBool(ActivityContext context, Boolean value)
        {
            switch (ParameterId)
            {
            case ParameterId2.Group7Sls2Activity:
                WriteGroup7(context, value);
                return;
            case ParameterId2.Group3Sls2Activity:
                WriteGroup3(context, value);
                return;
            default:
                throw (new InvalidOperationException(String.Format("Writing Sls2Activity parameter value with Id {0} not possible", ParameterId)));
            }
        }

        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
            // The result comes from the group's current contents, not from a stored value.
            case ParameterId2.Group3Sls2Activity:
                return context.OutGroup3.Contains(ActivityFlag.Sls2Activated);
            case ParameterId2.Group7Sls2Activity:
                return context.OutGroup7.Contains(ActivityFlag.Sls2Activated);
            default:
                throw (new InvalidOperationException(String.Format("Reading Sls2Activity parameter value with Id {0} not possible", ParameterId)));
            }
        }
        private void WriteGroup3(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // Checking first means writing true twice still adds the flag only once.
                if (!context.OutGroup3.Contains(ActivityFlag.Sls2Activated))
                    context.OutGroup3.Add(ActivityFlag.Sls2Activated);
            }
            else
            {
                // Remove runs only when the flag is present, so writing false to a group without
                // it changes nothing.
                if (context.OutGroup3.Contains(ActivityFlag.Sls2Activated))
                    context.OutGroup3.Remove(ActivityFlag.Sls2Activated);
            }
        }
        private void WriteGroup7(ActivityContext context, Boolean value)
        {
            if (value)
            {

                if (!context.OutGroup7.Contains(ActivityFlag.Sls2Activated))
                    context.OutGroup7.Add(ActivityFlag.Sls2Activated);
            }
            else
            {
                if (context.OutGroup7.Contains(ActivityFlag.Sls2Activated))
                    context.OutGroup7.Remove(ActivityFlag.Sls2Activated);
            }
        }
    }
}
