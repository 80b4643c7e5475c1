/*
 * Presents ActivityFlag.SdiMinusActivityOutput in an ActivityContext output collection as a
 * boolean parameter. The constructor allows only the Group3 and Group7 ids, which select OutGroup3
 * and OutGroup7 respectively in WriteBool, ReadBool and the two helpers. SarActivity writes its
 * own flag into these same collections. Each class adds and removes only its own flag, so setting
 * one of them never clears or sets the other.
 */
using System;
using System.Collections.Generic;


namespace App.Settings
{
    internal class SdiMinusActivity : BoolParameter
    {
        public SdiMinusActivity(ParameterId2 parameterId, string myResourceDescription,
            IEnumerable<ICondition> valueTrigger = null)
            : base(parameterId, null, myResourceDescription, false, valueTrigger)
        {
            // Construction fails for any id outside this pair; the switches below name only these
            // two and throw in their default branches.
            if (parameterId != ParameterId2.Group3SdiMinusActivity &&
                        parameterId != ParameterId2.Group7SdiMinusActivity)
            {
                string errorMessage = "Constructing SdiMinusActivity with parameter id {0} not allowed";
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, parameterId));
            }
        }

        /// <summary>
        /// True stores the flag and false removes it. ReadBool tests the same collection, so
        /// reading after a write gives back the written value.
        /// </summary>
        protected override void WriteBool(ActivityContext block, bool value)
        {
            ParameterId2 t = ParameterId;
            switch (t)
            {
                case ParameterId2.Group3SdiMinusActivity:
                    SetSdiMinusActiveTwoSensors(block, value);
                    break;
                case ParameterId2.Group7SdiMinusActivity:
                    SetSdiMinusActiveThreeSensors(block, value);
                    break;
                default:
                    string errorMessage = "Writing SdiMinusActivity parameter value with Id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        /// <summary>
        /// Reports only whether this flag is in the collection; other flags in OutGroup3 or
        /// OutGroup7 do not affect the result.
        /// </summary>
        protected override bool ReadBool(ActivityContext block)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.Group3SdiMinusActivity:
                    return block.OutGroup3.Contains(ActivityFlag.SdiMinusActivityOutput);
                case ParameterId2.Group7SdiMinusActivity:
                    return block.OutGroup7.Contains(ActivityFlag.SdiMinusActivityOutput);
                default:
                    string errorMessage = "Reading SdiMinusActivity parameter value with Id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        /// <summary>
        /// Updates OutGroup3 with guards. Adding only when absent avoids a second copy on a
        /// repeated true, and removing only when present makes false a no-op on a collection
        /// without the flag, including an empty one.
        /// </summary>
        private void SetSdiMinusActiveTwoSensors(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup3.Contains(ActivityFlag.SdiMinusActivityOutput))
                {
                    block.OutGroup3.Add(ActivityFlag.SdiMinusActivityOutput);
                }
            }
            else
            {
                if (block.OutGroup3.Contains(ActivityFlag.SdiMinusActivityOutput))
                {
                    bool is_removed = block.OutGroup3.Remove(ActivityFlag.SdiMinusActivityOutput);
                }
            }
        }

        /// <summary>
        /// Applies the same guarded add and remove to OutGroup7 for the Group7 id.
        /// </summary>
        private void SetSdiMinusActiveThreeSensors(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup7.Contains(ActivityFlag.SdiMinusActivityOutput))
                {
                    block.OutGroup7.Add(ActivityFlag.SdiMinusActivityOutput);
                }
            }
            else
            {
                if (block.OutGroup7.Contains(ActivityFlag.SdiMinusActivityOutput))
                {
                    bool is_removed = block.OutGroup7.Remove(ActivityFlag.SdiMinusActivityOutput);
                }
            }
        }
    }
}
