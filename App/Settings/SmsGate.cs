/*
 * Treats the SmsActivated flag in OutGroup3 or OutGroup7 of an ActivityContext as a boolean
 * parameter. Construction admits only Group3SmsActivity or Group7SmsActivity, and that id steers
 * ReadBool and WriteBool to the matching group. Reading asks whether SmsActivated is in the group.
 * Writing true puts it there and writing false takes it out, while other members of the group stay
 * as they are.
 */
using System;
using System.Collections.Generic;
namespace App.Settings
{
    internal class SmsGate : BoolParameter
    {
        public SmsGate(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null)
        : base(parameterId, null, name, false, conditions)
        {
            // Ids other than the two SmsActivity ids throw, so an instance is always bound to
            // OutGroup3 or OutGroup7.
            switch (parameterId)
            {
            case ParameterId2.Group7SmsActivity:
            case ParameterId2.Group3SmsActivity:
                return;
            default:
                throw (new InvalidOperationException(String.Format("Constructing SmsActivity with parameter id {0} not allowed", parameterId)));
            }
        }
        /// <summary>
        /// Example: Group3SmsActivity written with true calls WriteGroup3, which adds SmsActivated
        /// to OutGroup3 unless it is already there.
        /// </summary>
        protected override void WriteBool(ActivityContext context, Boolean value)
        {
            switch (ParameterId)
            {
            case ParameterId2.Group7SmsActivity:
                WriteGroup7(context, value);
                return;
            case ParameterId2.Group3SmsActivity:
                WriteGroup3(context, value);
                return;
            default:
                throw (new InvalidOperationException(String.Format("Writing SmsActivity parameter value with Id {0} not possible", ParameterId)));
            }
        }

        protected override bool ReadBool(ActivityContext context)
        {
            switch (ParameterId)
            {
            // True exactly while SmsActivated is a member of the chosen group.
            case ParameterId2.Group3SmsActivity:
                return context.OutGroup3.Contains(ActivityFlag.SmsActivated);
            case ParameterId2.Group7SmsActivity:
                return context.OutGroup7.Contains(ActivityFlag.SmsActivated);
            default:
                throw (new InvalidOperationException(String.Format("Reading SmsActivity parameter value with Id {0} not possible", ParameterId)));
            }
        }
        private void WriteGroup3(ActivityContext context, Boolean value)
        {
            if (value)
            {

                // Adding only when missing keeps SmsActivated from being added twice by repeated
                // true writes.
                if (!context.OutGroup3.Contains(ActivityFlag.SmsActivated))
                    context.OutGroup3.Add(ActivityFlag.SmsActivated);
            }
            else
            {
                // Remove is reached only when the flag is present; a false write otherwise leaves
                // the group unchanged.
                if (context.OutGroup3.Contains(ActivityFlag.SmsActivated))
                    context.OutGroup3.Remove(ActivityFlag.SmsActivated);
            }
        }
        private void WriteGroup7(ActivityContext context, Boolean value)
        {
            if (value)
            {

                if (!context.OutGroup7.Contains(ActivityFlag.SmsActivated))
                    context.OutGroup7.Add(ActivityFlag.SmsActivated);
            }
            else
            {
                if (context.OutGroup7.Contains(ActivityFlag.SmsActivated))
                    context.OutGroup7.Remove(ActivityFlag.SmsActivated);
            }
        }
    }
}
