/*
 * Stores one boolean setting as whether OutputSignal.Item3 is present in OutGroup1 or OutGroup5 of
 * an ActivityContext. The constructor accepts only Group1SqsReached, which maps to OutGroup1, and
 * Group5SqsReached, which maps to OutGroup5. WriteBool and ReadBool dispatch on ParameterId to the
 * matching helpers. SosReachedParameter keeps OutputSignal.Item4F in these same collections, and
 * each class only adds, removes or tests its own member.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class SqsReachedParameter : BoolParameter
    {
        public SqsReachedParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> mapping = null)
            : base(parameterId, null, name, false, mapping)
        {
            // Any other id throws InvalidOperationException, so an instance only ever carries one
            // of these two ids.
            switch (parameterId)
            {
                case ParameterId2.Group1SqsReached:
                case ParameterId2.Group5SqsReached:
                    break;
                default:
                    throw new System.InvalidOperationException(string.Format("Constructing SqsReached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// Sets or clears OutputSignal.Item3 in the collection selected by ParameterId.
        /// </summary>
        protected override void WriteBool(ActivityContext riGramaInput, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1SqsReached:
                    WriteSqs(riGramaInput, value);
                    return;
                case ParameterId2.Group5SqsReached:
                    WriteSqs24(riGramaInput, value);
                    return;
                default:
                    throw new System.InvalidOperationException(string.Format("Writing SqsReached value with parameter id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Reports presence of OutputSignal.Item3 in the collection WriteBool uses for this id.
        /// </summary>
        protected override bool ReadBool(ActivityContext riGramaInput)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1SqsReached:
                    return ReadSqs(riGramaInput);
                case ParameterId2.Group5SqsReached:
                    return ReadSqs24(riGramaInput);
                default:
                    throw new System.InvalidOperationException(string.Format("Reading SqsReached value with parameter id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// The Contains guards mean a true write adds Item3 at most once and a false write on an
        /// absent member is a no-op.
        /// </summary>
        void WriteSqs24(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup5.Contains(OutputSignal.Item3))
                {
                    riGramaInput.OutGroup5.Add(OutputSignal.Item3);
                }
            }
            else
            {
                if (riGramaInput.OutGroup5.Contains(OutputSignal.Item3))
                {
                    riGramaInput.OutGroup5.Remove(OutputSignal.Item3);
                }
            }
        }

        /// <summary>
        /// Identical toggle on OutGroup1; Item4F written there by SosReachedParameter is not
        /// affected.
        /// </summary>
        void WriteSqs(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup1.Contains(OutputSignal.Item3))
                {
                    riGramaInput.OutGroup1.Add(OutputSignal.Item3);
                }
            }
            else
            {
                if (riGramaInput.OutGroup1.Contains(OutputSignal.Item3))
                {
                    riGramaInput.OutGroup1.Remove(OutputSignal.Item3);
                }
            }
        }

        /// <summary>
        /// True exactly when OutGroup5 holds OutputSignal.Item3.
        /// </summary>
        bool ReadSqs24(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup5.Contains(OutputSignal.Item3);
        }

        bool ReadSqs(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup1.Contains(OutputSignal.Item3);
        }        
    }
}
