/*
 * Represents one boolean setting as whether ActivityFlag.Item3 is present in OutGroup3 or
 * OutGroup7 of an ActivityContext. Group3SqsActivity selects OutGroup3 and Group7SqsActivity
 * selects OutGroup7, and the constructor refuses any other id. Ss1ActivityParameter stores
 * ActivityFlag.Item1 in the same two collections, so both settings can coexist in one collection
 * without overwriting each other.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    class SqsActivityParameter : BoolParameter
    {
        public SqsActivityParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> mapping = null)
            : base(parameterId, null, name, false, mapping)
        {
            // The constructor throws InvalidOperationException for any id outside these two, which
            // keeps WriteBool and ReadBool on their named cases.
            switch (parameterId)
            {
                case ParameterId2.Group3SqsActivity:
                case ParameterId2.Group7SqsActivity:
                    break;
                default:
                    throw new System.InvalidOperationException(string.Format("Constructing SqsActivity with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Group3SqsActivity routes to WriteSqs on OutGroup3; Group7SqsActivity routes to
        /// WriteSqs24 on OutGroup7.
        /// </summary>
        protected override void WriteBool(ActivityContext riGramaInput, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3SqsActivity:
                    WriteSqs(riGramaInput, value);
                    return;
                case ParameterId2.Group7SqsActivity:
                    WriteSqs24(riGramaInput, value);
                    return;
                default:
                    throw new System.InvalidOperationException(string.Format("Writing SqsActivity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Reads the collection that WriteBool writes for the same id.
        /// </summary>
        protected override bool ReadBool(ActivityContext riGramaInput)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3SqsActivity:
                    return ReadSqs(riGramaInput);
                case ParameterId2.Group7SqsActivity:
                    return ReadSqs24(riGramaInput);
                default:
                    throw new System.InvalidOperationException(string.Format("Reading SqsActivity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// True adds ActivityFlag.Item3 only when it is absent, and false removes it only when
        /// present, so repeating a write has no further effect.
        /// </summary>
        void WriteSqs24(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup7.Contains(ActivityFlag.Item3))
                {
                    riGramaInput.OutGroup7.Add(ActivityFlag.Item3);
                }
            }
            else
            {
                if (riGramaInput.OutGroup7.Contains(ActivityFlag.Item3))
                {
                    riGramaInput.OutGroup7.Remove(ActivityFlag.Item3);
                }
            }
        }

        /// <summary>
        /// Same add-or-remove step as WriteSqs24, applied to OutGroup3.
        /// </summary>
        void WriteSqs(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup3.Contains(ActivityFlag.Item3))
                {
                    riGramaInput.OutGroup3.Add(ActivityFlag.Item3);
                }
            }
            else
            {
                if (riGramaInput.OutGroup3.Contains(ActivityFlag.Item3))
                {
                    riGramaInput.OutGroup3.Remove(ActivityFlag.Item3);
                }
            }
        }

        /// <summary>
        /// True exactly when OutGroup7 holds ActivityFlag.Item3.
        /// </summary>
        bool ReadSqs24(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup7.Contains(ActivityFlag.Item3);
        }

        bool ReadSqs(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup3.Contains(ActivityFlag.Item3);
        }
    }
}
