/*
 * Offers a Profisafe choice among three SIL levels. Each option carries the integer value of the
 * matching FSilSelect enum member. SetIntValue and GetIntValue convert between that integer and
 * the FSilSelect field of an ActivityContext.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class FSilSelectSetting : IntegerParameterBase
    {
        private readonly ChoiceOptionBase _list;
        private readonly IList<ChoiceOptionBase> _vListAttributes;

        public FSilSelectSetting(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterFSil, SafetyGroupNames.Profisafe, conditions)
        {
            // Each option's integer comes from the enum itself, so a round trip through
            // SetIntValue and GetIntValue returns the same number.
            var FSilSIL1 = new ChoiceOption(SafetyOptionValues.Sil1, Convert.ToInt32(global::Safe.Core.Container.FSilSelect.Sil1), null);
            var FSilSIL2 = new ChoiceOption(SafetyOptionValues.Sil2, Convert.ToInt32(global::Safe.Core.Container.FSilSelect.Sil2), null);
            var FSilSIL3 = new ChoiceOption(SafetyOptionValues.Sil3, Convert.ToInt32(global::Safe.Core.Container.FSilSelect.Sil3), null);

            var listAttributes = new List<ChoiceOptionBase>();
            listAttributes.Add(FSilSIL1);
            listAttributes.Add(FSilSIL2);
            listAttributes.Add(FSilSIL3);
            _vListAttributes = listAttributes;
            // Index 2 is the third option added, so Sil3 is the selected option.
            _list = _vListAttributes[2];
        }

        protected override void SetIntValue(ActivityContext rv, int value)
        {
            // A C# cast from int to an enum does not check whether the value is defined, so the
            // value goes through ValidateEnumValue before the cast is stored.
            ValidateEnumValue(value, typeof(global::Safe.Core.Container.FSilSelect));
            rv.FSilSelect = (global::Safe.Core.Container.FSilSelect)value;
        }

        protected override int GetIntValue(ActivityContext rv)
        {
            return Convert.ToInt32(rv.FSilSelect);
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
