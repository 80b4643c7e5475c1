/*
 * Exposes one of two output logic settings as an integer choice parameter that reads and writes a
 * logical operation stored on an ActivityContext. The constructor accepts only the two output
 * logic ids, fills a four-entry option list of And, Or, Nand and Nor, and preselects And.
 * SetIntValue and GetIntValue then choose the target field from ParameterId and convert between
 * the int the base class works with and the OutputLogicalOperation enum.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using System.Diagnostics.CodeAnalysis;

namespace App.Settings
{
    public class OutputLogic : IntegerParameterBase
    {
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Class uses Base Class established Pattern.")]
        public OutputLogic(ParameterId2 parameterId, IEnumerable<ICondition> valueTrigger = null) :
            base(parameterId, SafetyGroupNames.Outputs, valueTrigger)
        {
            // The base constructor has already run when this check fails, but the throw still
            // keeps an object from being returned for any other id.
            if (parameterId != ParameterId2.ConfigurationParameterSfDout1Logic &&
                        parameterId != ParameterId2.ConfigurationParameterSfDout2Logic)
            {
                string errorMessage = "Constructing OutputLogic with parameter id {0} not allowed";
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, parameterId));
            }

            // Each option pairs a display value with the enum's integer, so the int written for a
            // chosen option is the same int GetIntValue returns after that write.
            var groups = new List<ChoiceOptionBase>();
            groups.Add(new ChoiceOption(SafetyOptionValues.LogicAnd, Convert.ToInt32(OutputLogicalOperation.And), null));
            groups.Add(new ChoiceOption(SafetyOptionValues.LogicOr, Convert.ToInt32(OutputLogicalOperation.Or), null));
            groups.Add(new ChoiceOption(SafetyOptionValues.LogicNand, Convert.ToInt32(OutputLogicalOperation.Nand), null));
            groups.Add(new ChoiceOption(SafetyOptionValues.LogicNor, Convert.ToInt32(OutputLogicalOperation.Nor), null));

            OptionList = groups;
            // Selects the first entry, And, as the initial choice; OptionList must be assigned
            // first, since the index reads from it.
            SelectedOption = OptionList[0];
        }

        protected override ChoiceOptionBase SelectedOption { get; }

        protected override void SetIntValue(ActivityContext block, int value)
        {
            // The value is checked against OutputLogicalOperation before the cast, because casting
            // an int to an enum in C# accepts any number, even one with no named member.
            this.ValidateEnumValue(value, typeof(OutputLogicalOperation));

            ParameterId2 t = ParameterId;
            switch (t)
            {
                // Dout1 maps to memTwoSensorsOutputLogic and Dout2 to memThreeSensorsOutputLogic.
                // GetIntValue uses the same pairing, so writing Or for Dout2 and then reading
                // Dout2 yields Convert.ToInt32(OutputLogicalOperation.Or).
                case ParameterId2.ConfigurationParameterSfDout1Logic:
                    block.memTwoSensorsOutputLogic = (OutputLogicalOperation)value;
                    break;
                case ParameterId2.ConfigurationParameterSfDout2Logic:
                    block.memThreeSensorsOutputLogic = (OutputLogicalOperation)value;
                    break;
                default:
                    string errorMessage = "Writing OutputLogic parameter value with parameter id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        protected override int GetIntValue(ActivityContext block)
        {
            var id = this.ParameterId;
            switch (id)
            {
                case ParameterId2.ConfigurationParameterSfDout1Logic:
                    return Convert.ToInt32(block.memTwoSensorsOutputLogic);
                case ParameterId2.ConfigurationParameterSfDout2Logic:
                    return Convert.ToInt32(block.memThreeSensorsOutputLogic);
                default:
                    string errorMessage = "Reading OutputLogic parameter value with parameter id {0} not possible";
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, errorMessage, this.ParameterId));
            }
        }

        protected override IList<ChoiceOptionBase> OptionList { get; }
    }
}
