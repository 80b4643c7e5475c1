/*
 * Maps the Sls3Activated flag in either OutGroup3 or OutGroup7 of an ActivityContext onto a
 * boolean parameter. The construction id, which must be Group3Sls3Activity or Group7Sls3Activity,
 * chooses the group once, and the read and write overrides switch on it again to reach that group.
 * A read reports whether the flag is in the group. A write of true inserts the flag and a write of
 * false takes it out.
 */
using System;
using System.Collections.Generic;
namespace App.Settings
{
    internal class Activity3Gate : BoolParameter
    {
        public Activity3Gate(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Any id besides the two Sls3Activity ids throws, so an instance can only be made for
            // a group that WriteBool and ReadBool cover.
            switch (parameterId)
            {
            case ParameterId2.Group7Sls3Activity:
            case ParameterId2.Group3Sls3Activity:
                return;
            default:
                throw (new InvalidOperationException(String.Format("Constructing Sls3Activity with parameter id {0} not allowed", parameterId)));
            }
        }
        /// <summary>
        /// Group7Sls3Activity routes to WriteGroup7 and Group3Sls3Activity to WriteGroup3; each
        /// touches only its own collection.
        /// </summary>
        protected override void WriteBool(ActivityContext context, Boolean value)
        {
            switch (ParameterId)
            {
            case ParameterId2.Group7Sls3Activity:
                WriteGroup7(context, value);
                return;
            case ParameterId2.Group3Sls3Activity:
                WriteGroup3(context, value);
                return;
            default:
                throw (new InvalidOperationException(String.Format("Writing Sls3Activity parameter value with Id {0} not possible", ParameterId)));
            }
        }

        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
            // The value is true exactly when Sls3Activated is currently a member of the selected
            // group.
            case ParameterId2.Group3Sls3Activity:
                return context.OutGroup3.Contains(ActivityFlag.Sls3Activated);
            case ParameterId2.Group7Sls3Activity:
                return context.OutGroup7.Contains(ActivityFlag.Sls3Activated);
            default:
                throw (new InvalidOperationException(String.Format("Reading Sls3Activity parameter value with Id {0} not possible", ParameterId)));
            }
        }
        private void WriteGroup3(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // The membership test keeps a repeated true write from adding the flag a second
                // time.
                if (!context.OutGroup3.Contains(ActivityFlag.Sls3Activated))
                    context.OutGroup3.Add(ActivityFlag.Sls3Activated);
            }
            else
            {
                // A false write on a group that lacks the flag skips Remove and leaves the group
                // as it was.
                if (context.OutGroup3.Contains(ActivityFlag.Sls3Activated))
                    context.OutGroup3.Remove(ActivityFlag.Sls3Activated);
            }
        }
        private void WriteGroup7(ActivityContext context, Boolean value)
        {
            if (value)
            {

                if (!context.OutGroup7.Contains(ActivityFlag.Sls3Activated))
                    context.OutGroup7.Add(ActivityFlag.Sls3Activated);
            }
            else
            {
                if (context.OutGroup7.Contains(ActivityFlag.Sls3Activated))
                    context.OutGroup7.Remove(ActivityFlag.Sls3Activated);
            }
        }
    }
}
