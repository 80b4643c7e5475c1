/*
 * Presents one acknowledge-mode setting of a safety device as an integer choice between automatic
 * and manual, with the parameter id deciding which boolean field of the ActivityContext is read
 * and written. The constructor fixes the option list and the default choice. SetIntValue and
 * GetIntValue each hold the same id-to-field table, so a new id must go into both switches or a
 * write and the following read reach different fields. The device keeps each mode as a boolean, so
 * a written integer reads back only as 0 or 1.
 */
using System;
using System.Collections.Generic;
using Safe.Adapter.SafetyFunction.Enums;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class AcknowledgeModeParameter
        : IntegerParameterBase
    {
        #region Public Constructors
        /// <summary>
        /// Options go in a fixed order, automatic at index 0 and manual at index 1, and the
        /// SelectedOption choice below indexes into that order. Inserting an option ahead of them
        /// shifts the default. The path prefix goes to the base as its second argument and the name
        /// as its third.
        /// </summary>
        public AcknowledgeModeParameter(ParameterId2 parameterId, string name, string pathPrefix = "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE")
            : base(parameterId, pathPrefix, name, null)
        {
            // Option values are the integer form of the AcknowledgeModeValue members, the same
            // enum SetIntValue validates against. A null condition list leaves this option with no
            // condition.
            var automaticOption = new ChoiceOption(SafetyOptionValues.AcknowledgeAutomatic, Convert.ToInt32(AcknowledgeModeValue.Automatic), (IEnumerable<ICondition>)null);

            var allowances = new List<ChoiceOptionBase>();
            allowances.Add(automaticOption);

            // Only the Ssm id attaches a condition to the manual choice. For every other id,
            // manual has no condition, like automatic.
            if (parameterId == ParameterId2.ConfigurationParameterSfAcknowledgeModeSsm)
            {
                // The condition compares the ManualAcknowledgeEnabled configuration parameter with
                // Convert.ToInt32(true), which is 1. So on Ssm, manual depends on that parameter
                // holding 1.
                var manualReference = new SafetyParameterReference(ParameterKind.Configuration, ParameterId2.ManualAcknowledgeEnabled);
                allowances.Add(new ChoiceOption(SafetyOptionValues.AcknowledgeManual, Convert.ToInt32(AcknowledgeModeValue.Manual), new ICondition[] { new SafetyFunctionCondition(manualReference, Convert.ToInt32(true)) }));
            }
            else
            {
                allowances.Add(new ChoiceOption(SafetyOptionValues.AcknowledgeManual, Convert.ToInt32(AcknowledgeModeValue.Manual), (IEnumerable<ICondition>)null));
            }

            OptionList = allowances;

            // The startup id defaults to automatic (index 0). Every other id, including each
            // per-function id, defaults to manual (index 1).
            if (parameterId == ParameterId2.ConfigurationParameterSfAcknowledgeStartup)
            {
                SelectedOption = allowances[0];
            }
            else
            {
                SelectedOption = allowances[1];
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Getter-only, so the default is set by the constructor and this class does not change it
        /// afterwards.
        /// </summary>
        protected override ChoiceOptionBase SelectedOption { get; }

        #endregion

        #region Protected Methods

        protected override void SetIntValue(ActivityContext safetyDevice, int value)
        {
            // Runs before the switch, so whatever check it makes happens before any device field
            // is changed.
            ValidateEnumValue(value, typeof(AcknowledgeModeValue));

            // The per-function ids map to the numbered AcknowledgeModeSafetyFunction fields: Sto
            // 1, Sdi 2, Ss1 3, Ss2 4, Sqs 5, Ssr 6, Sls 7, Sar 8, Ssm 9, Sms 10. The startup id
            // maps to AcknowledgeModeGeneral. With no default branch, any other id writes nothing
            // and returns normally.
            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSto:
                    // Convert.ToBoolean turns 0 into false and any other integer into true.
                    safetyDevice.AcknowledgeModeSafetyFunction1 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSdi:
                    safetyDevice.AcknowledgeModeSafetyFunction2 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSs1:
                    safetyDevice.AcknowledgeModeSafetyFunction3 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSs2:
                    safetyDevice.AcknowledgeModeSafetyFunction4 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSqs:
                    safetyDevice.AcknowledgeModeSafetyFunction5 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSsr:
                    safetyDevice.AcknowledgeModeSafetyFunction6 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSls:
                    safetyDevice.AcknowledgeModeSafetyFunction7 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSar:
                    safetyDevice.AcknowledgeModeSafetyFunction8 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSsm:
                    safetyDevice.AcknowledgeModeSafetyFunction9 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSms:
                    safetyDevice.AcknowledgeModeSafetyFunction10 = Convert.ToBoolean(value);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeStartup:
                    safetyDevice.AcknowledgeModeGeneral = Convert.ToBoolean(value);
                    break;
            }
        }

        /// <summary>
        /// Uses the same id-to-field mapping as SetIntValue. Convert.ToInt32 yields 1 for true and
        /// 0 for false, so a write of 0 reads back as 0 and any nonzero write reads back as 1.
        /// </summary>
        protected override int GetIntValue(ActivityContext safetyDevice)
        {
            int value;

            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSto:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction1);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSdi:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction2);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSs1:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction3);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSs2:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction4);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSqs:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction5);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSsr:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction6);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSls:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction7);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSar:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction8);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSsm:
                    value = Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction9);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeModeSms:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeSafetyFunction10);
                    break;

                case ParameterId2.ConfigurationParameterSfAcknowledgeStartup:
                    value =
                        Convert.ToInt32(safetyDevice.AcknowledgeModeGeneral);
                    break;

                // Unlike SetIntValue, an unmapped id here throws, with the id included in the
                // message.
                default:
                    var message = String.Format("Failed to read Acknowledge Mode for safety {0}", ParameterId);
                    throw new ArgumentOutOfRangeException(message);
            }

            return value;
        }

        /// <summary>
        /// Getter-only; the constructor assigns it the two-entry automatic and manual list.
        /// </summary>
        protected override IList<ChoiceOptionBase> OptionList { get; }

        #endregion
    }
}
