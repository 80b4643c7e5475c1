/*
 * Exposes, as a boolean parameter, whether OutputSignal.StoSbcReached is present in output group 1
 * or group 5 of an ActivityContext, with the parameter id picking the group. The constructor
 * accepts only those two ids. WriteBool adds or removes the flag and ReadBool reports its
 * presence, both through the same id switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Settings
{
    public class StoAndSbcReachedParameter
        : BoolParameter
    {
        #region Public Constructors
        /// <summary>
        /// The base constructor runs before the id check, with a null path prefix and a default of
        /// false. Any id other than the two group ids then throws InvalidOperationException, so no
        /// instance reaches the caller.
        /// </summary>
        public StoAndSbcReachedParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> allowances = null)
            : base(parameterId, null, name, false, allowances)
        {
            switch (parameterId)
            {
                case ParameterId2.Group1StoAndSbcReached:
                case ParameterId2.Group5StoAndSbcReached:
                    return;

                default:
                    var message = String.Format("Constructing StoAndSbcReached with parameter id {0} not allowed", parameterId);
                    throw new InvalidOperationException(message);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Hands off to the helper for this id's group; any other id throws instead of doing
        /// nothing.
        /// </summary>
        protected override void WriteBool(ActivityContext safetyDevice, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1StoAndSbcReached:
                    SetOutGroup1(safetyDevice, value);
                    return;

                case ParameterId2.Group5StoAndSbcReached:
                    SetOutGroup5(safetyDevice, value);
                    return;

                default:
                    var message = String.Format("Writing StoAndSbcReached value with parameter id {0} not possible", ParameterId);
                    throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// True exactly when the group holds the flag. Ids outside the switch fall through to the
        /// throw below.
        /// </summary>
        protected override bool ReadBool(ActivityContext safetyDevice)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1StoAndSbcReached:
                    return safetyDevice.OutGroup1.Contains(OutputSignal.StoSbcReached);

                case ParameterId2.Group5StoAndSbcReached:
                    return safetyDevice.OutGroup5.Contains(OutputSignal.StoSbcReached);
            }

            var message = String.Format("Reading StoAndSbcReached value with parameter id {0} not possible", ParameterId);
            throw new InvalidOperationException(message);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// True adds the flag only when it is missing, so writing true twice adds no second copy.
        /// False removes it only when present, so clearing a group without it does nothing. Other
        /// entries in OutGroup1 are untouched.
        /// </summary>
        private void SetOutGroup1(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup1.Contains(OutputSignal.StoSbcReached))
                {
                    safetyDevice.OutGroup1.Add(OutputSignal.StoSbcReached);
                }

                return;
            }

            if (safetyDevice.OutGroup1.Contains(OutputSignal.StoSbcReached))
            {
                safetyDevice.OutGroup1.Remove(OutputSignal.StoSbcReached);
            }
        }

        /// <summary>
        /// Same add-if-missing and remove-if-present steps as SetOutGroup1, applied to OutGroup5.
        /// </summary>
        private void SetOutGroup5(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup5.Contains(OutputSignal.StoSbcReached))
                {
                    safetyDevice.OutGroup5.Add(OutputSignal.StoSbcReached);
                }

                return;
            }

            if (safetyDevice.OutGroup5.Contains(OutputSignal.StoSbcReached))
            {
                safetyDevice.OutGroup5.Remove(OutputSignal.StoSbcReached);
            }
        }
        #endregion
    }
}
