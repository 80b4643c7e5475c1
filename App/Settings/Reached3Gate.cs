/*
 * Reports and sets LimitMember.Sls3Reached in either OutGroup6 or OutGroup2 of an ActivityContext
 * as a boolean. The id passed at construction must be Group6Sls3Reached or Group2Sls3Reached. It
 * decides which collection the read and write overrides operate on. A read checks membership. A
 * write of true inserts the member and a write of false removes it, leaving the rest of the group
 * alone.
 */
using System;
using System.Collections.Generic;
namespace App.Settings
{
    internal class Reached3Gate : BoolParameter
    {
        public Reached3Gate(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Throwing on any other id ensures the switches in WriteBool and ReadBool always have
            // a matching group for this instance.
            switch (parameterId)
            {
            case ParameterId2.Group6Sls3Reached:
            case ParameterId2.Group2Sls3Reached:
                return;
            default:
                throw (new InvalidOperationException(String.Format("Constructing Sls3Reached with parameter id {0} not allowed", parameterId)));
            }
        }
        /// <summary>
        /// Group6Sls3Reached goes to WriteGroup6 and Group2Sls3Reached to WriteGroup2.
        /// </summary>
        protected override void WriteBool(ActivityContext context, Boolean value)
        {
            switch (ParameterId)
            {
            case ParameterId2.Group6Sls3Reached:
                WriteGroup6(context, value);
                return;
            case ParameterId2.Group2Sls3Reached:
                WriteGroup2(context, value);
                return;
            default:
                throw (new InvalidOperationException(String.Format("Writing Sls3Reached parameter value with {0} id is not possible", ParameterId)));
            }
        }

        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
            // The answer reflects the group's contents at the moment of the call.
            case ParameterId2.Group6Sls3Reached:
                return context.OutGroup6.Contains(LimitMember.Sls3Reached);
            case ParameterId2.Group2Sls3Reached:
                return context.OutGroup2.Contains(LimitMember.Sls3Reached);
            default:
                throw (new InvalidOperationException(String.Format("Reading Sls3Reached parameter value with {0} id is not possible", ParameterId)));
            }
        }
        private void WriteGroup6(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // The presence check stops a second true write from adding Sls3Reached again.
                if (!context.OutGroup6.Contains(LimitMember.Sls3Reached))
                    context.OutGroup6.Add(LimitMember.Sls3Reached);
            }
            else
            {
                // If Sls3Reached is absent, a false write does nothing.
                if (context.OutGroup6.Contains(LimitMember.Sls3Reached))
                    context.OutGroup6.Remove(LimitMember.Sls3Reached);
            }
        }
        private void WriteGroup2(ActivityContext context, Boolean value)
        {
            if (value)
            {

                if (!context.OutGroup2.Contains(LimitMember.Sls3Reached))
                    context.OutGroup2.Add(LimitMember.Sls3Reached);
            }
            else
            {
                if (context.OutGroup2.Contains(LimitMember.Sls3Reached))
                    context.OutGroup2.Remove(LimitMember.Sls3Reached);
            }
        }
    }
}
