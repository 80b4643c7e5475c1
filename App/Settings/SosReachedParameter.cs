/*
 * Exposes one boolean setting as the presence of OutputSignal.Item4F in OutGroup1 or OutGroup5 of
 * an ActivityContext. The id given to the constructor decides the collection: Group1SosReached
 * uses OutGroup1 and Group5SosReached uses OutGroup5. Reads and writes both dispatch on
 * ParameterId to matching private helpers. SqsReachedParameter uses the same two collections for
 * OutputSignal.Item3, and each class touches only its own member.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class SosReachedParameter : BoolParameter
    {
        public SosReachedParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> mapping = null)
            : base(parameterId, null, name, false, mapping)
        {
            // Only the two SosReached ids pass; any other throws InvalidOperationException during
            // construction.
            switch (parameterId)
            {
                case ParameterId2.Group1SosReached:
                case ParameterId2.Group5SosReached:
                    break;
                default:
                    throw new System.InvalidOperationException(string.Format("Constructing SosReached with parameter id {0} not allowed", parameterId));
            }
        }

        /// <summary>
        /// True adds OutputSignal.Item4F and false removes it, in the collection matching
        /// ParameterId.
        /// </summary>
        protected override void WriteBool(ActivityContext riGramaInput, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1SosReached:
                    WriteSos(riGramaInput, value);
                    return;
                case ParameterId2.Group5SosReached:
                    WriteSos24(riGramaInput, value);
                    return;
                default:
                    throw new System.InvalidOperationException(string.Format("Writing SosReached value with parameter id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Returns presence of OutputSignal.Item4F in the same collection WriteBool targets.
        /// </summary>
        protected override bool ReadBool(ActivityContext riGramaInput)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1SosReached:
                    return ReadSos(riGramaInput);
                case ParameterId2.Group5SosReached:
                    return ReadSos24(riGramaInput);
                default:
                    throw new System.InvalidOperationException(string.Format("Reading SosReached value with parameter id {0} not possible", ParameterId));
            }
        }

        /// <summary>
        /// Checking Contains before Add and Remove means repeated writes of the same value leave
        /// OutGroup5 unchanged after the first.
        /// </summary>
        void WriteSos24(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup5.Contains(OutputSignal.Item4F))
                {
                    riGramaInput.OutGroup5.Add(OutputSignal.Item4F);
                }
            }
            else
            {
                if (riGramaInput.OutGroup5.Contains(OutputSignal.Item4F))
                {
                    riGramaInput.OutGroup5.Remove(OutputSignal.Item4F);
                }
            }
        }

        /// <summary>
        /// Mirrors WriteSos24 on OutGroup1, leaving any other signals in that collection as they
        /// are.
        /// </summary>
        void WriteSos(ActivityContext riGramaInput, bool value)
        {
            if (value)
            {
                if (!riGramaInput.OutGroup1.Contains(OutputSignal.Item4F))
                {
                    riGramaInput.OutGroup1.Add(OutputSignal.Item4F);
                }
            }
            else
            {
                if (riGramaInput.OutGroup1.Contains(OutputSignal.Item4F))
                {
                    riGramaInput.OutGroup1.Remove(OutputSignal.Item4F);
                }
            }
        }

        /// <summary>
        /// True exactly when OutGroup5 holds OutputSignal.Item4F.
        /// </summary>
        bool ReadSos24(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup5.Contains(OutputSignal.Item4F);
        }

        bool ReadSos(ActivityContext riGramaInput)
        {
            return riGramaInput.OutGroup1.Contains(OutputSignal.Item4F);
        }        
    }
}
