/*
 * Turns the presence of LimitMember.Sls2Reached in either OutGroup2 or OutGroup6 of an
 * ActivityContext into a boolean parameter. The constructor accepts only Group2Sls2Reached or
 * Group6Sls2Reached, and that id later selects the group in both ReadBool and WriteBool. Reading
 * is a membership test. Writing true adds the member and writing false removes it, with no effect
 * on the group's other entries.
 */
using System;
using System.Collections.Generic;
namespace App.Settings
{
    public class Reached2Gate : BoolParameter
    {
        public Reached2Gate(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Only the two Sls2Reached ids pass; anything else throws before the instance can be
            // used.
            switch (parameterId)
            {
            case ParameterId2.Group2Sls2Reached:
            case ParameterId2.Group6Sls2Reached:
                return;
            default:
                throw (new InvalidOperationException(String.Format("Constructing Sls2Reached with parameter id {0} not allowed", parameterId)));
            }
        }
        /// <summary>
        /// For instance, Group6Sls2Reached with value false leads to WriteGroup6, which drops
        /// Sls2Reached from OutGroup6 if it is there.
        /// </summary>
        protected override void WriteBool(ActivityContext context, Boolean value)
        {
            switch (ParameterId)
            {
            case ParameterId2.Group2Sls2Reached:
                WriteGroup2(context, value);
                return;
            case ParameterId2.Group6Sls2Reached:
                WriteGroup6(context, value);
                return;
            default:
                throw (new InvalidOperationException(String.Format("Writing Sls2Reached parameter value with {0} id is not possible", ParameterId)));
            }
        }

        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
            // True only while Sls2Reached is in the group picked by the id.
            case ParameterId2.Group2Sls2Reached:
                return context.OutGroup2.Contains(LimitMember.Sls2Reached);
            case ParameterId2.Group6Sls2Reached:
                return context.OutGroup6.Contains(LimitMember.Sls2Reached);
            default:
                throw (new InvalidOperationException(String.Format("Reading Sls2Reached parameter value with {0} id is not possible", ParameterId)));
            }
        }
        private void WriteGroup6(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // Adding only when absent means repeated true writes leave a single Sls2Reached
                // entry.
                if (!context.OutGroup6.Contains(LimitMember.Sls2Reached))
                    context.OutGroup6.Add(LimitMember.Sls2Reached);
            }
            else
            {
                if (context.OutGroup6.Contains(LimitMember.Sls2Reached))
                    context.OutGroup6.Remove(LimitMember.Sls2Reached);
            }
        }
        private void WriteGroup2(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // Same guarded add as WriteGroup6, applied to OutGroup2 instead.
                if (!context.OutGroup2.Contains(LimitMember.Sls2Reached))
                    context.OutGroup2.Add(LimitMember.Sls2Reached);
            }
            else
            {
                if (context.OutGroup2.Contains(LimitMember.Sls2Reached))
                    context.OutGroup2.Remove(LimitMember.Sls2Reached);
            }
        }
    }
}
