/*
 * Offers a Profisafe choice among three safety telegrams. Each option is backed by the integer of
 * a UsedSafetyTelegramSelect member. Writes go through ValidateEnumValue before being cast into
 * the UsedSafetyTelegram field of an ActivityContext, and reads convert that field back to an
 * integer. The first option, telegram 30, is the selected option.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    public class SafetyTelegramSetting : IntegerParameterBase
    {
        private readonly ChoiceOptionBase _list;
        private readonly IList<ChoiceOptionBase> _vListAttributes;
        public SafetyTelegramSetting(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterUsedSafetyTelegram, SafetyGroupNames.Profisafe, conditions)
        {
            // The option integers come from the enum members, so they match what GetIntValue
            // returns for the same telegram.
            var SafetyTelegram30 = new ChoiceOption(SafetyOptionValues.Telegram30, Convert.ToInt32(UsedSafetyTelegramSelect.Value30), null);
            var SafetyTelegram31 = new ChoiceOption(SafetyOptionValues.Telegram31, Convert.ToInt32(UsedSafetyTelegramSelect.Value31), null);
            var SafetyTelegram58000 = new ChoiceOption(SafetyOptionValues.Telegram58000, Convert.ToInt32(UsedSafetyTelegramSelect.Value58000), null);

            var listAttributes = new List<ChoiceOptionBase>();
            listAttributes.Add(SafetyTelegram30);
            listAttributes.Add(SafetyTelegram31);
            listAttributes.Add(SafetyTelegram58000);
            _vListAttributes = listAttributes;
            // Index 0 is the first option added, Telegram30, and it stays the selected option
            // because the field is set only here.
            _list = _vListAttributes[0];
        }

        protected override void SetIntValue(ActivityContext rv, int value)
        {
            // Validation precedes the cast because an enum cast accepts any integer.
            ValidateEnumValue(value, typeof(UsedSafetyTelegramSelect));
            rv.UsedSafetyTelegram = (UsedSafetyTelegramSelect)value;
        }

        protected override int GetIntValue(ActivityContext rv)
        {
            return Convert.ToInt32(rv.UsedSafetyTelegram);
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
