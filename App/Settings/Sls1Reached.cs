/*
 * Exposes whether LimitMember.SLS_1_REACHED is in OutGroup2 or OutGroup6 of an ActivityContext as
 * a boolean setting. Unlike the sibling parameters, this class is public. The parameter id,
 * checked in the constructor, decides the group. ReadBool tests membership and WriteBool adds or
 * removes the member through a helper for each group.
 */
using System.Collections.Generic;
using System;



namespace App.Settings
{
    /// <summary>
/// Mapping für Parameter Sls1Reached
/// </summary>
    public class Sls1Reached
    : BoolParameter
    {

        public Sls1Reached(ParameterId2 parameterId, String name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Lets through only Group2Sls1Reached and Group6Sls1Reached; other ids throw
            // InvalidOperationException during construction.
            switch (parameterId)
            {
                case ParameterId2.Group2Sls1Reached:
                case ParameterId2.Group6Sls1Reached:
                    break;
                default:
                    throw new System.InvalidOperationException(String.Format("Constructing Sls1Reached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Chooses OutGroup2 or OutGroup6 by ParameterId; any other id throws without writing.
        /// </summary>
        protected override void WriteBool(ActivityContext context, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2Sls1Reached:
                    SetOutGroup2(context, value);
                    return;
                case ParameterId2.Group6Sls1Reached:
                    SetOutGroup6(context, value);
                    return;
                default: 
                    throw new System.InvalidOperationException(String.Format("Writing Sls1Reached parameter value with {0} id is not possible", ParameterId));
            }
        }

        /// <summary>
        /// Returns whether SLS_1_REACHED is in the selected group.
        /// </summary>
        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2Sls1Reached: 
                    return context.OutGroup2.Contains(LimitMember.SLS_1_REACHED);
                case ParameterId2.Group6Sls1Reached: 
                    return context.OutGroup6.Contains(LimitMember.SLS_1_REACHED);
                default: 
                    throw new System.InvalidOperationException(String.Format("Reading Sls1Reached parameter value with {0} id is not possible", ParameterId));
            }
        }

        void SetOutGroup6(ActivityContext context, bool value)
        {
            // Adds the member only if missing and removes it only if present, so repeating a write
            // leaves the group unchanged.
            if (value)
            {
                if (!context.OutGroup6.Contains(LimitMember.SLS_1_REACHED))
                    context.OutGroup6.Add(LimitMember.SLS_1_REACHED);
            }
            else
            {
                if (context.OutGroup6.Contains(LimitMember.SLS_1_REACHED))
                    context.OutGroup6.Remove(LimitMember.SLS_1_REACHED);
            }
        }

        void SetOutGroup2(ActivityContext context, bool value)
        {
            // Same guarded logic as SetOutGroup6, on OutGroup2.
            if (value)
            {
                if (!context.OutGroup2.Contains(LimitMember.SLS_1_REACHED))
                    context.OutGroup2.Add(LimitMember.SLS_1_REACHED);
            }
            else
            {
                if (context.OutGroup2.Contains(LimitMember.SLS_1_REACHED))
                    context.OutGroup2.Remove(LimitMember.SLS_1_REACHED);
            }
        }
    }
}
