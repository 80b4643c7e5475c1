/*
 * Exposes a flag on an ActivityContext as a boolean parameter: true means
 * ActivityFlag.SarActivityOutput is present in an output collection, and false means it is absent.
 * The constructor accepts only the Group3 and Group7 ids. Group3 maps to OutGroup3 and Group7 to
 * OutGroup7 in both WriteBool and ReadBool. Writes go through helpers that add or remove only this
 * one flag, so other members of the same collection, such as the flag SdiMinusActivity manages,
 * stay as they were.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    internal class SarActivity : BoolParameter
    {
        public SarActivity(ParameterId2 parameterId, string myResourceDescription,
            IEnumerable<ICondition> valueTrigger = null)
            : base(parameterId, null, myResourceDescription, false, valueTrigger)
        {
            // Rejecting other ids here limits instances to the two ids the switch statements below
            // name, with the default branches as a guard.
            if (parameterId != ParameterId2.Group3SarActivity &&
                        parameterId != ParameterId2.Group7SarActivity)
            {
                string errorMessage = "Constructing SarActivity with parameter id {0} not allowed";
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, parameterId));
            }
        }

        /// <summary>
        /// Writing true and then reading returns true, and writing false and then reading returns
        /// false, because ReadBool tests the same collection and flag that the helper changes.
        /// </summary>
        protected override void WriteBool(ActivityContext block, bool value)
        {
            ParameterId2 t = ParameterId;
            switch (t)
            {
                case ParameterId2.Group3SarActivity:
                    SetSarActive2Sensors(block, value);
                    break;
                case ParameterId2.Group7SarActivity:
                    SetSarActive3Sensors(block, value);
                    break;
                default:
                    string errorMessage = "Writing SarActivity parameter value with Id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        protected override bool ReadBool(ActivityContext block)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.Group3SarActivity:
                    return block.OutGroup3.Contains(ActivityFlag.SarActivityOutput);
                case ParameterId2.Group7SarActivity:
                    return block.OutGroup7.Contains(ActivityFlag.SarActivityOutput);
                default:
                    string errorMessage = "Reading SarActivity parameter value with Id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        /// <summary>
        /// Treats OutGroup3 as a set: the Contains test keeps a repeated true from adding a second
        /// copy, and a false when the flag is absent does nothing.
        /// </summary>
        private void SetSarActive2Sensors(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup3.Contains(ActivityFlag.SarActivityOutput))
                {
                    block.OutGroup3.Add(ActivityFlag.SarActivityOutput);
                }
            }
            else
            {
                if (block.OutGroup3.Contains(ActivityFlag.SarActivityOutput))
                {
                    bool is_removed = block.OutGroup3.Remove(ActivityFlag.SarActivityOutput);
                }
            }
        }

        /// <summary>
        /// Applies the same add-if-absent, remove-if-present rule as SetSarActive2Sensors to
        /// OutGroup7 for the Group7 id.
        /// </summary>
        private void SetSarActive3Sensors(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup7.Contains(ActivityFlag.SarActivityOutput))
                {
                    block.OutGroup7.Add(ActivityFlag.SarActivityOutput);
                }
            }
            else
            {
                if (block.OutGroup7.Contains(ActivityFlag.SarActivityOutput))
                {
                    block.OutGroup7.Remove(ActivityFlag.SarActivityOutput);
                }
            }
        }
    }
}
