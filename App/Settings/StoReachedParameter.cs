/*
 * Maps a boolean parameter onto whether OutputSignal.StoReached is held in output group 1 or group
 * 5 of an ActivityContext, with the parameter id picking the group. Construction accepts only the
 * two group ids. Writing adds or removes the flag, and reading checks for it, through one switch
 * on the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Settings
{
    public class StoReachedParameter
        : BoolParameter
    {
        #region Public Constructors
        /// <summary>
        /// The base constructor has already run, with a null path prefix and false as default,
        /// before this switch rejects any id other than Group1StoReached or Group5StoReached with
        /// InvalidOperationException.
        /// </summary>
        public StoReachedParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> allowances = null)
            : base(parameterId, null, name, false, allowances)
        {
            switch (parameterId)
            {
                case ParameterId2.Group1StoReached:
                case ParameterId2.Group5StoReached:
                    return;

                default:
                    var message = String.Format("Constructing StoReached with parameter id {0} not allowed", parameterId);
                    throw new InvalidOperationException(message);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Sends the value to the helper for this id's group. Any other id throws rather than
        /// leaving the groups unchanged without notice.
        /// </summary>
        protected override void WriteBool(ActivityContext safetyDevice, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1StoReached:
                    SetOutGroup1(safetyDevice, value);
                    return;

                case ParameterId2.Group5StoReached:
                    SetOutGroup5(safetyDevice, value);
                    return;

                default:
                    var message = String.Format("Writing StoReached value with parameter id {0} not possible", ParameterId);
                    throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Reports whether the flag is in the group. An id outside both cases leaves the switch and
        /// reaches the throw.
        /// </summary>
        protected override bool ReadBool(ActivityContext safetyDevice)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group1StoReached:
                    return safetyDevice.OutGroup1.Contains(OutputSignal.StoReached);

                case ParameterId2.Group5StoReached:
                     return safetyDevice.OutGroup5.Contains(OutputSignal.StoReached);
            }

            var message = String.Format("Reading StoReached value with parameter id {0} not possible", ParameterId);
            throw new InvalidOperationException(message);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For true, the flag is added only when absent, so repeated writes of true keep it from
        /// being added again. For false, it is removed only when present, so writing false to a
        /// group lacking it is a no-op. Nothing else in OutGroup1 changes.
        /// </summary>
        private void SetOutGroup1(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup1.Contains(OutputSignal.StoReached))
                {
                    safetyDevice.OutGroup1.Add(OutputSignal.StoReached);
                }

                return;
            }

            if (safetyDevice.OutGroup1.Contains(OutputSignal.StoReached))
            {
                safetyDevice.OutGroup1.Remove(OutputSignal.StoReached);
            }
        }

        /// <summary>
        /// Mirrors SetOutGroup1 for OutGroup5.
        /// </summary>
        private void SetOutGroup5(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup5.Contains(OutputSignal.StoReached))
                {
                    safetyDevice.OutGroup5.Add(OutputSignal.StoReached);
                }

                return;
            }

            if (safetyDevice.OutGroup5.Contains(OutputSignal.StoReached))
            {
                safetyDevice.OutGroup5.Remove(OutputSignal.StoReached);
            }
        }        
        #endregion
    }
}
