/*
 * Maps one boolean setting onto whether LimitMember.Item4F is present in an output collection of
 * an ActivityContext. The constructor accepts only Group2SmsReached or Group6SmsReached. WriteBool
 * and ReadBool then use ParameterId to pick the OutGroup2 or OutGroup6 helpers. Writing true adds
 * the member, writing false removes it, and reading reports whether it is present.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    class SmsReachedParameter : BoolParameter
    {
        public SmsReachedParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> mapping = null)
            : base(parameterId, null, name, false, mapping)
        {
            // Any other id throws InvalidOperationException here, so the id stays within the two
            // cases that WriteBool and ReadBool dispatch on.
            switch (parameterId)
            {
                case ParameterId2.Group2SmsReached:
                case ParameterId2.Group6SmsReached:
                    break;
                default:
                    throw new System.InvalidOperationException(string.Format("Constructing SmsReached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Group2SmsReached writes OutGroup2 and Group6SmsReached writes OutGroup6; both paths
        /// toggle the same LimitMember.Item4F entry.
        /// </summary>
        protected override void WriteBool(ActivityContext riGramaInput, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SmsReached:
                    WriteSms(riGramaInput, value);
                    return;
                case ParameterId2.Group6SmsReached:
                    WriteSms24(riGramaInput, value);
                    return;
                default:
                    throw new System.InvalidOperationException(string.Format("Writing SmsReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        /// <summary>
        /// Reads the collection that WriteBool writes for this id, so a true written to a context
        /// reads back as true.
        /// </summary>
        protected override bool ReadBool(ActivityContext riGramaInput)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group2SmsReached:
                    return ReadSms(riGramaInput);
                case ParameterId2.Group6SmsReached:
                    return ReadSms24(riGramaInput);
                default:
                    throw new System.InvalidOperationException(string.Format("Reading SmsReached parameter value with {0} id is not possible", ParameterId));
            }
        }

        /// <summary>
        /// The Contains checks make both branches idempotent: a second true write does not add
        /// Item4F again, and a false write when it is absent does nothing.
        /// </summary>
        void WriteSms24(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup6.Contains(LimitMember.Item4F))
                {
                    riGramaInput.OutGroup6.Add(LimitMember.Item4F);
                }
            }
            else
            {
                if (riGramaInput.OutGroup6.Contains(LimitMember.Item4F))
                {
                    riGramaInput.OutGroup6.Remove(LimitMember.Item4F);
                }
            }
        }

        /// <summary>
        /// Same toggle as WriteSms24 but on OutGroup2; other members of OutGroup2 are left
        /// untouched.
        /// </summary>
        void WriteSms(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup2.Contains(LimitMember.Item4F))
                {
                    riGramaInput.OutGroup2.Add(LimitMember.Item4F);
                }
            }
            else
            {
                if (riGramaInput.OutGroup2.Contains(LimitMember.Item4F))
                {
                    riGramaInput.OutGroup2.Remove(LimitMember.Item4F);
                }
            }
        }

        /// <summary>
        /// True exactly when OutGroup6 holds LimitMember.Item4F.
        /// </summary>
        bool ReadSms24(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup6.Contains(LimitMember.Item4F);
        }

        bool ReadSms(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup2.Contains(LimitMember.Item4F);
        }        
    }
}
