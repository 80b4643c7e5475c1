/*
 * Presents whether Sbc is in the context's ActiveFunctions as the boolean setting SBC_ENABLED in
 * the STO group, adding or removing that one entry on write.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class SbcEnabledParameter : BoolParameter
    {
        public SbcEnabledParameter(IEnumerable<ICondition> conditions = null) : base(ParameterId2.SbcEnabled, "SBC_ENABLED", SafetyGroupNames.StoGroup, false, conditions)
        {
        }
        protected override void WriteBool(ActivityContext context, bool value)
        {
            // Edits a copy and assigns it back at the end, so the ActiveFunctions setter is called
            // on every write, even when nothing changed.
            IList<ActiveSafetyFunctions> activeFunctions = new List<ActiveSafetyFunctions>(context.ActiveFunctions);
            if (value)
            {
                // The Contains check keeps a second Sbc entry from being added when true is
                // written repeatedly.
                if (!activeFunctions.Contains(ActiveSafetyFunctions.Sbc))
                {
                    activeFunctions.Add(ActiveSafetyFunctions.Sbc);
                }
            }
            else
            {
                if (activeFunctions.Contains(ActiveSafetyFunctions.Sbc))
                {
                    activeFunctions.Remove(ActiveSafetyFunctions.Sbc);
                }
            }
            context.ActiveFunctions = activeFunctions;
        }
        protected override bool ReadBool(ActivityContext context)
        {
            // Copies into a List only to get Contains over whatever sequence ActiveFunctions
            // returns. The context's collection is not modified.
            IList<ActiveSafetyFunctions> activeFunctions = new List<ActiveSafetyFunctions>(context.ActiveFunctions);
            return activeFunctions.Contains(ActiveSafetyFunctions.Sbc);
        }
    }
}
