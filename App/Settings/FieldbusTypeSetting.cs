/*
 * Exposes the FieldbusType field of an ActivityContext as an integer choice parameter in the
 * fieldbus group. It has no conditions and a single Profibus option, which is also the selected
 * option. Written values are validated against FieldbusTypeEnum before the cast.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    public class FieldbusTypeSetting : IntegerParameterBase
    {
        private readonly ChoiceOptionBase _list;
        private readonly IList<ChoiceOptionBase> _vListAttributes;

        public FieldbusTypeSetting()
        : base(ParameterId2.SystemConfigurationListFieldbusType, SafetyGroupNames.Fieldbus, null)
        {
            // The only option in the list, so index 0 below selects it.
            var profibus = new ChoiceOption(SafetyOptionValues.FieldbusTypeProfibus, Convert.ToInt32(FieldbusTypeEnum.Profibus), null);

            var listAttributes = new List<ChoiceOptionBase>();
            listAttributes.Add(profibus);
            _vListAttributes = listAttributes;
            _list = _vListAttributes[0];
        }

        protected override void SetIntValue(ActivityContext rv, int value)
        {
            // Validation comes first because casting an undefined integer to the enum would
            // succeed silently.
            ValidateEnumValue(value, typeof(FieldbusTypeEnum));
            rv.FieldbusType = (FieldbusTypeEnum)value;
        }

        protected override int GetIntValue(ActivityContext rv)
        {
            return Convert.ToInt32(rv.FieldbusType);
        }

        protected override IList<ChoiceOptionBase> OptionList
        {
            get { return _vListAttributes; }
        }

        protected override ChoiceOptionBase SelectedOption
        {
            get { return _list; }
        }
    }
}
