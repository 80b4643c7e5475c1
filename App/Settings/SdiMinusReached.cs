/*
 * Keeps a boolean setting in step with whether LimitMember.SDI_PLUS_MINUS_REACHED is in one of two
 * ActivityContext output collections, OutGroup2 or OutGroup6. The parameter id chooses the
 * collection. The constructor accepts only the two matching ids. ReadBool reports membership, and
 * WriteBool adds or removes the member through a helper for each group, so a read after writing
 * true returns true.
 */
using System.Collections.Generic;
using System;



namespace App.Settings
{
    /// <summary>
/// Mapping für Parameter SdiMinusReached
/// </summary>
    class SdiMinusReached
    : BoolParameter
    {

        public SdiMinusReached(ParameterId2 parameterId, String name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Only Group2SdiMinusReached and Group6SdiMinusReached pass; any other id throws
            // InvalidOperationException while the object is being constructed.
            switch (parameterId)
            {
                case ParameterId2.Group2SdiMinusReached:
                case ParameterId2.Group6SdiMinusReached:
                    break;
                default:
                    throw new System.InvalidOperationException(String.Format("Constructing SdiMinusReached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Sends the value to the helper for the group that ParameterId names; any other id throws
        /// and nothing is written.
        /// </summary>
        protected override void WriteBool(ActivityContext context, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SdiMinusReached:
                    SetOutGroup2(context, value);
                    return;
                case ParameterId2.Group6SdiMinusReached:
                    SetOutGroup6(context, value);
                    return;
                default:
                    throw new System.InvalidOperationException(String.Format("Writing SdiMinusReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        /// <summary>
        /// Tests membership in the chosen group and leaves the context unchanged.
        /// </summary>
        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SdiMinusReached: 
                    return context.OutGroup2.Contains(LimitMember.SDI_PLUS_MINUS_REACHED);
                case ParameterId2.Group6SdiMinusReached: 
                    return context.OutGroup6.Contains(LimitMember.SDI_PLUS_MINUS_REACHED);
                default: 
                    throw new System.InvalidOperationException(String.Format("Reading SdiMinusReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        void SetOutGroup6(ActivityContext context, bool value)
        {
            // Add runs only when the member is absent and Remove only when it is present. Writing
            // true twice leaves the group as one write would, and writing false to a group without
            // the member does nothing.
            if (value)
            {
                if (!context.OutGroup6.Contains(LimitMember.SDI_PLUS_MINUS_REACHED))
                    context.OutGroup6.Add(LimitMember.SDI_PLUS_MINUS_REACHED);
            }
            else
            {
                if (context.OutGroup6.Contains(LimitMember.SDI_PLUS_MINUS_REACHED))
                    context.OutGroup6.Remove(LimitMember.SDI_PLUS_MINUS_REACHED);
            }
        }

        void SetOutGroup2(ActivityContext context, bool value)
        {
            // Works like SetOutGroup6, with the same guards, but on OutGroup2.
            if (value)
            {
                if (!context.OutGroup2.Contains(LimitMember.SDI_PLUS_MINUS_REACHED))
                    context.OutGroup2.Add(LimitMember.SDI_PLUS_MINUS_REACHED);
            }
            else
            {
                if (context.OutGroup2.Contains(LimitMember.SDI_PLUS_MINUS_REACHED))
                    context.OutGroup2.Remove(LimitMember.SDI_PLUS_MINUS_REACHED);
            }
        }
    }
}
