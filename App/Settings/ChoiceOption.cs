/*
 * Holds one selectable option: a display label, an integer value and optional conditions that
 * disable it. All three are set only in the constructor, and the conditions stay null when
 * omitted.
 */
using System.Collections.Generic;

namespace App.Settings
{
    public class ChoiceOption : ChoiceOptionBase
    {
        public ChoiceOption(string label, int value, IEnumerable<ICondition> disableConditions = null)
        {
            Label = label;
            Value = value;
            DisableConditions = disableConditions;
        }

        public string Label { get; private set; }

        public int Value { get; private set; }

        public IEnumerable<ICondition> DisableConditions { get; private set; }
    }
}
