/*
 * Maps a boolean setting onto whether LimitMember.SDI_PLUS_REACHED is in OutGroup2 or OutGroup6 of
 * an ActivityContext, chosen by the parameter id given at construction. Ids other than the two
 * matching ones are rejected at once. ReadBool reports membership, and WriteBool adds or removes
 * the member through a helper for each group, so the setting's value is the presence of that one
 * member.
 */
using System.Collections.Generic;
using System;



namespace App.Settings
{
    /// <summary>
/// Mapping für Parameter SdiPlusReached
/// </summary>
    class SdiPlusReached
    : BoolParameter
    {

        public SdiPlusReached(ParameterId2 parameterId, String name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Accepts only Group2SdiPlusReached and Group6SdiPlusReached; every other id throws
            // InvalidOperationException.
            switch (parameterId)
            {
                case ParameterId2.Group2SdiPlusReached:
                case ParameterId2.Group6SdiPlusReached:
                    break;
                default:
                    throw new System.InvalidOperationException(String.Format("Constructing SdiPlusReached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Chooses the helper by ParameterId; an id outside the two supported ones throws instead
        /// of writing.
        /// </summary>
        protected override void WriteBool(ActivityContext context, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SdiPlusReached:
                    SetOutGroup2(context, value);
                    return;
                case ParameterId2.Group6SdiPlusReached:
                    SetOutGroup6(context, value);
                    return;
                default: 
                    throw new System.InvalidOperationException(String.Format("Writing SdiPlusReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        /// <summary>
        /// True only if the chosen group contains SDI_PLUS_REACHED; nothing in the context is
        /// modified.
        /// </summary>
        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SdiPlusReached: 
                    return context.OutGroup2.Contains(LimitMember.SDI_PLUS_REACHED);
                case ParameterId2.Group6SdiPlusReached: 
                    return context.OutGroup6.Contains(LimitMember.SDI_PLUS_REACHED);
                default: 
                    throw new System.InvalidOperationException(String.Format("Reading SdiPlusReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        void SetOutGroup6(ActivityContext context, bool value)
        {
            // Because of the guards, the member is added only when missing and removed only when
            // present. Repeated writes of the same value leave the group unchanged.
            if (value)
            {
                if (!context.OutGroup6.Contains(LimitMember.SDI_PLUS_REACHED))
                    context.OutGroup6.Add(LimitMember.SDI_PLUS_REACHED);
            }
            else
            {
                if (context.OutGroup6.Contains(LimitMember.SDI_PLUS_REACHED))
                    context.OutGroup6.Remove(LimitMember.SDI_PLUS_REACHED);
            }
        }

        void SetOutGroup2(ActivityContext context, bool value)
        {
            // Same guarded add and remove as SetOutGroup6, here for OutGroup2.
            if (value)
            {
                if (!context.OutGroup2.Contains(LimitMember.SDI_PLUS_REACHED))
                    context.OutGroup2.Add(LimitMember.SDI_PLUS_REACHED);
            }
            else
            {
                if (context.OutGroup2.Contains(LimitMember.SDI_PLUS_REACHED))
                    context.OutGroup2.Remove(LimitMember.SDI_PLUS_REACHED);
            }
        }
    }
}
