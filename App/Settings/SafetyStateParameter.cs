/*
 * Maps a boolean SSM setting onto context.State, where reading true means State is Active.
 */
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class SafetyStateParameter : BoolParameter
    {
        public SafetyStateParameter(IEnumerable<ICondition> conditions) : base(ParameterId2.SsmAlwaysActive, SafetyGroupNames.SsmGroup, false, conditions)
        {
        }
        protected override void WriteBool(ActivityContext context, bool value)
        {
            // Writes switch only between Inactive and Active. Writing true when already Active, or
            // false when already Inactive, does nothing. Any other State value is left untouched
            // by either write.
            if (value)
            {
                if (context.State == SafetyState.Inactive)
                {
                    context.State = SafetyState.Active;
                    return;
                }
            }
            if (!value)
            {
                if (context.State == SafetyState.Active)
                {
                    context.State = SafetyState.Inactive;
                }
            }
        }
        protected override bool ReadBool(ActivityContext context)
        {
            return context.State == SafetyState.Active;
        }
    }
}
