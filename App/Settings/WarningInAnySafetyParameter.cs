/*
 * Treats the presence of ViolationFlag.WarningInAnySafetyFunction in output group 4 or group 8 of
 * an ActivityContext as a boolean parameter, with the parameter id choosing the group. Only
 * Group4WarningAnySafety and Group8WarningAnySafety can be constructed. WriteBool sets or clears
 * the flag and ReadBool tests for it, both through the same id switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Settings
{
    public class WarningInAnySafetyParameter
        : BoolParameter
    {
        #region Public Constructors
        /// <summary>
        /// The base constructor runs first, with a null path prefix and false as default. The
        /// switch then throws InvalidOperationException for any id other than the two warning ids,
        /// so only those ids produce an instance.
        /// </summary>
        public WarningInAnySafetyParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> allowances = null)
            : base(parameterId, null, name, false, allowances)
        {
            switch (parameterId)
            {
                case ParameterId2.Group4WarningAnySafety:
                case ParameterId2.Group8WarningAnySafety:
                    return;

                default:
                    var message = String.Format("Constructing WarningInAnySafetyFunction with parameter id {0} not allowed", parameterId);
                    throw new InvalidOperationException(message);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Routes to the helper for group 4 or group 8. Any other id throws, so a write is never
        /// dropped without notice.
        /// </summary>
        protected override void WriteBool(ActivityContext safetyDevice, bool value)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group4WarningAnySafety:
                    SetOutGroup4(safetyDevice, value);
                    return;

                case ParameterId2.Group8WarningAnySafety:
                    SetOutGroup8(safetyDevice, value);
                    return;

                default:
                    var message = String.Format("Writing WarningInAnySafetyFunction parameter with Id {0} not possible", ParameterId);
                    throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// Returns whether the chosen group contains the warning flag. Ids not matched by the
        /// switch continue to the throw after it.
        /// </summary>
        protected override bool ReadBool(ActivityContext safetyDevice)
        {
            switch (ParameterId)
            {
                case ParameterId2.Group4WarningAnySafety:
                    return safetyDevice.OutGroup4.Contains(ViolationFlag.WarningInAnySafetyFunction);

                case ParameterId2.Group8WarningAnySafety:
                    return safetyDevice.OutGroup8.Contains(ViolationFlag.WarningInAnySafetyFunction);
            }

            var message = String.Format("Reading WarningInAnySafetyFunction parameter with Id {0} not possible", ParameterId);
            throw new InvalidOperationException(message);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Setting true adds the flag only if it is not already there, so calling it twice with
        /// true adds no second copy. Setting false removes it only if it is there, so clearing an
        /// absent flag changes nothing. Other entries in OutGroup4 stay as they are.
        /// </summary>
        private void SetOutGroup4(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup4.Contains(ViolationFlag.WarningInAnySafetyFunction))
                {
                    safetyDevice.OutGroup4.Add(ViolationFlag.WarningInAnySafetyFunction);
                }

                return;
            }

            if (safetyDevice.OutGroup4.Contains(ViolationFlag.WarningInAnySafetyFunction))
            {
                safetyDevice.OutGroup4.Remove(ViolationFlag.WarningInAnySafetyFunction);
            }
        }

        /// <summary>
        /// Same guarded add and remove as SetOutGroup4, working on OutGroup8.
        /// </summary>
        private void SetOutGroup8(ActivityContext safetyDevice, bool value)
        {
            if (value)
            {
                if (!safetyDevice.OutGroup8.Contains(ViolationFlag.WarningInAnySafetyFunction))
                {
                    safetyDevice.OutGroup8.Add(ViolationFlag.WarningInAnySafetyFunction);
                }

                return;
            }

            if (safetyDevice.OutGroup8.Contains(ViolationFlag.WarningInAnySafetyFunction))
            {
                safetyDevice.OutGroup8.Remove(ViolationFlag.WarningInAnySafetyFunction);
            }
        }
        #endregion
    }
}
