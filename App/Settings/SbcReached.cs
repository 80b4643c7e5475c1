/*
 * Maps OutputSignal.SbcReached in an ActivityContext output collection to a boolean parameter that
 * is true when the signal is present and false when it is absent. Group1 is tied to OutGroup1 and
 * Group5 to OutGroup5, and the constructor refuses every other id. WriteBool routes the new value
 * to one of two helpers, each adding the signal when asked to set it and removing it when asked to
 * clear it. ReadBool checks the same collection for the same signal.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class SbcReached : BoolParameter
    {
        public SbcReached(ParameterId2 parameterId, string myResourceDescription,
            IEnumerable<ICondition> valueTrigger = null)
            : base(parameterId, null, myResourceDescription, false, valueTrigger)
        {
            // Other ids throw here, after the base constructor has run; the default branches below
            // act as a guard for any id other than these two.
            if (parameterId != ParameterId2.Group1SbcReached &&
                        parameterId != ParameterId2.Group5SbcReached)
            {
                string errorMessage = "Constructing SbcReached with parameter id {0} not allowed";
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, parameterId));
            }
        }

        /// <summary>
        /// Example: writing true for Group5 puts SbcReached into OutGroup5 once. A second true
        /// changes nothing, and a later false takes it out, so ReadBool then returns false.
        /// </summary>
        protected override void WriteBool(ActivityContext block, bool newValue)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.Group1SbcReached:
                    SetTwoSensorsSbcReached(block, newValue);
                    break;
                case ParameterId2.Group5SbcReached:
                    SetThreeSensorsSbcReached(block, newValue);
                    break;
                default:
                    string errorMessage = "Writing SbcReached value with parameter id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        protected override bool ReadBool(ActivityContext block)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.Group1SbcReached:
                    return block.OutGroup1.Contains(OutputSignal.SbcReached);
                case ParameterId2.Group5SbcReached:
                    return block.OutGroup5.Contains(OutputSignal.SbcReached);
                default:
                    string errorMessage = "Reading SbcReached value with parameter id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        /// <summary>
        /// Touches only OutGroup1 and only this signal. The Contains guards make each call leave
        /// the collection in the requested state, whatever it held before.
        /// </summary>
        private void SetTwoSensorsSbcReached(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup1.Contains(OutputSignal.SbcReached))
                {
                    block.OutGroup1.Add(OutputSignal.SbcReached);
                }
            }
            else
            {
                if (block.OutGroup1.Contains(OutputSignal.SbcReached))
                {
                    block.OutGroup1.Remove(OutputSignal.SbcReached);
                }
            }
        }

        /// <summary>
        /// Applies the same guarded add and remove to OutGroup5 for the Group5 id.
        /// </summary>
        private void SetThreeSensorsSbcReached(ActivityContext block, bool activated)
        {
            if (activated)
            {
                if (!block.OutGroup5.Contains(OutputSignal.SbcReached))
                {
                    block.OutGroup5.Add(OutputSignal.SbcReached);
                }
            }
            else
            {
                if (block.OutGroup5.Contains(OutputSignal.SbcReached))
                {
                    block.OutGroup5.Remove(OutputSignal.SbcReached);
                }
            }
        }
    }
}
