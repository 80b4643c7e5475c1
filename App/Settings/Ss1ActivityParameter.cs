/*
 * Holds one boolean setting as whether ActivityFlag.Item1 is present in OutGroup3 or OutGroup7 of
 * an ActivityContext. Group3Ss1Activity uses OutGroup3 and Group7Ss1Activity uses OutGroup7; the
 * constructor rejects other ids. Reads and writes dispatch on ParameterId. SqsActivityParameter
 * keeps ActivityFlag.Item3 in the same collections, and each class changes only its own flag.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    class Ss1ActivityParameter : BoolParameter
    {
        public Ss1ActivityParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> mapping = null)
            : base(parameterId, null, name, false, mapping)
        {
            // An id outside these two throws InvalidOperationException before the object exists,
            // keeping dispatch below within its named cases.
            switch (parameterId)
            {
                case ParameterId2.Group3Ss1Activity:
                case ParameterId2.Group7Ss1Activity:
                    break;
                default:
                    throw new System.InvalidOperationException(string.Format("Constructing Ss1Activity with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Group3Ss1Activity writes OutGroup3 through WriteSs1; Group7Ss1Activity writes OutGroup7
        /// through WriteSs124.
        /// </summary>
        protected override void WriteBool(ActivityContext riGramaInput, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3Ss1Activity:
                    WriteSs1(riGramaInput, value);
                    return;
                case ParameterId2.Group7Ss1Activity:
                    WriteSs124(riGramaInput, value);
                    return;
                default:
                    throw new System.InvalidOperationException(string.Format("Writing Ss1Activity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Reads the same collection WriteBool writes for the id, so written values read back
        /// unchanged.
        /// </summary>
        protected override bool ReadBool(ActivityContext riGramaInput)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group3Ss1Activity:
                    return ReadSs1(riGramaInput);
                case ParameterId2.Group7Ss1Activity:
                    return ReadSs124(riGramaInput);
                default:
                    throw new System.InvalidOperationException(string.Format("Reading Ss1Activity parameter value with Id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// True adds ActivityFlag.Item1 when missing, and false removes it when present; checking
        /// Contains first keeps repeated writes from changing OutGroup7 again.
        /// </summary>
        void WriteSs124(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup7.Contains(ActivityFlag.Item1))
                {
                    riGramaInput.OutGroup7.Add(ActivityFlag.Item1);
                }
            }
            else
            {
                if (riGramaInput.OutGroup7.Contains(ActivityFlag.Item1))
                {
                    riGramaInput.OutGroup7.Remove(ActivityFlag.Item1);
                }
            }
        }

        /// <summary>
        /// Same add-or-remove step on OutGroup3, leaving ActivityFlag.Item3 and other entries
        /// untouched.
        /// </summary>
        void WriteSs1(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup3.Contains(ActivityFlag.Item1))
                {
                    riGramaInput.OutGroup3.Add(ActivityFlag.Item1);
                }
            }
            else
            {
                if (riGramaInput.OutGroup3.Contains(ActivityFlag.Item1))
                {
                    riGramaInput.OutGroup3.Remove(ActivityFlag.Item1);
                }
            }
        }

        /// <summary>
        /// True exactly when OutGroup7 holds ActivityFlag.Item1.
        /// </summary>
        bool ReadSs124(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup7.Contains(ActivityFlag.Item1);
        }

        bool ReadSs1(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup3.Contains(ActivityFlag.Item1);
        }
    }
}
