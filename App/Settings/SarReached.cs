/*
 * Presents whether LimitMember.SarReached12 is in an ActivityContext output collection as a
 * boolean parameter. Only the Group2 and Group6 ids are accepted: Group2 reads and writes
 * OutGroup2, and Group6 reads and writes OutGroup6. WriteBool hands the value to a helper that
 * adds the member when true and removes it when false. ReadBool reports membership, so a write
 * followed by a read of the same id returns the written value.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    internal class SarReached : BoolParameter
    {
        public SarReached(ParameterId2 parameterId, string myResourceDescription,
            IEnumerable<ICondition> valueTrigger = null)
            : base(parameterId, null, myResourceDescription, false, valueTrigger)
        {
            // Any other id throws at construction, and the default branches in WriteBool and
            // ReadBool guard against any id outside this pair.
            if (parameterId != ParameterId2.Group2SarReached &&
                        parameterId != ParameterId2.Group6SarReached)
            {
                string errorMessage = "Constructing SarReached with parameter id {0} not allowed";
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, parameterId));
            }
        }

        protected override void WriteBool(ActivityContext block, bool value)
        {
            ParameterId2 t = ParameterId;
            switch (t)
            {
                case ParameterId2.Group2SarReached:
                    SetTwoSensorsSarReached(block, value);
                    break;
                case ParameterId2.Group6SarReached:
                    SetThreeSensorsSarReached(block, value);
                    break;
                default:
                    string errorMessage = "Writing SarReached parameter value with {0} id is not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        protected override bool ReadBool(ActivityContext block)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.Group2SarReached:
                    return block.OutGroup2.Contains(LimitMember.SarReached12);
                case ParameterId2.Group6SarReached:
                    return block.OutGroup6.Contains(LimitMember.SarReached12);
                default:
                    string errorMessage = "Reading SarReached parameter value with {0} id is not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        /// <summary>
        /// Used for Group6. Because of the Contains test, true adds SarReached12 only if it is
        /// missing and false removes it only if it is present, so repeated writes settle into one
        /// state and never create a duplicate.
        /// </summary>
        private void SetThreeSensorsSarReached(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup6.Contains(LimitMember.SarReached12))
                {
                    block.OutGroup6.Add(LimitMember.SarReached12);
                }
            }
            else
            {
                if (block.OutGroup6.Contains(LimitMember.SarReached12))
                {
                    bool is_removed = block.OutGroup6.Remove(LimitMember.SarReached12);
                }
            }
        }

        /// <summary>
        /// Follows the same rule as SetThreeSensorsSarReached but on OutGroup2. Only SarReached12
        /// is touched, and other members of OutGroup2 stay as they are.
        /// </summary>
        private void SetTwoSensorsSarReached(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup2.Contains(LimitMember.SarReached12))
                {
                    block.OutGroup2.Add(LimitMember.SarReached12);
                }
            }
            else
            {
                if (block.OutGroup2.Contains(LimitMember.SarReached12))
                {
                    block.OutGroup2.Remove(LimitMember.SarReached12);
                }
            }
        }
    }
}
