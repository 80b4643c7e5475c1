/*
 * Defines two read-only wizard parameter shapes: one offers a fixed list of choices, the other a
 * numeric value with a unit. Both keep the value and its min and max exactly as given. Their
 * title, help and unit strings are looked up by ushort id in the translation dictionary on every
 * read, so the text reflects whatever the dictionary holds at that moment. Both report themselves
 * as always visible.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP.Wizard;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    /// <summary>
    /// Choice-list parameter with no unit; its choice list is supplied at construction and returned
    /// unchanged.
    /// </summary>
    public class ChoiceListParameter : IWizardParameter
    {
        private readonly IList<IConversionPair> _choiceList;
        private readonly ITranslationDictionary _translationDictionary;
        private readonly IVariableValue _min;
        private readonly IVariableValue _max;
        private readonly IVariableValue _value;

        private readonly ushort _textId;

        private readonly ushort _helpId;

        public ChoiceListParameter(IVariableValue value, IVariableValue min, IVariableValue max, ushort textId, ushort helpId, IList<IConversionPair> choiceList, ITranslationDictionary translationDictionary)
        {
            _value = value;
            _min = min;
            _max = max;
            _textId = textId;
            _helpId = helpId;
            _choiceList = choiceList;
            _translationDictionary = translationDictionary;
        }
        
        public MenuItemValueType ValueType => MenuItemValueType.ChoiceList;

        public IVariableValue Min => _min;

        public IVariableValue Max => _max;

        public IVariableValue Value => _value;

        public string Unit => string.Empty;

        /// <summary>
        /// Format is a fixed string made from this constant, whereas NumericParameter takes its
        /// format from the constructor.
        /// </summary>
        public string Format => 25.ToString();

        /// <summary>
        /// arrayIndex is ignored, so every call returns the same list instance given to the
        /// constructor; changes a caller makes to it show up in later calls too.
        /// </summary>
        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            return _choiceList;
        }

        public bool IsVisible => true;

        public string Text => _translationDictionary[TextId];

        public string HelpText => _translationDictionary[HelpId];

        public ushort TextId => _textId;

        public ushort HelpId => _helpId;

        /// <summary>
        /// Zero unit text id, matching the empty Unit string above.
        /// </summary>
        public ushort UnitTextId => 0;
    }

    public class NumericParameter : IWizardParameter
    {
        private readonly ITranslationDictionary _translationDictionary;
        private readonly IVariableValue _min;
        private readonly IVariableValue _max;
        private readonly IVariableValue _value;
        private readonly string _format;

        private readonly ushort _textId;

        private readonly ushort _helpId;

        private readonly ushort _unitTextId;

        public NumericParameter(IVariableValue value, IVariableValue min, IVariableValue max, int format, ushort textId, ushort helpId, ushort unitTextId, ITranslationDictionary translationDictionary)
        {
            _value = value;
            _min = min;
            _max = max;
            // The numeric format code is stored as its decimal string, so a format of 2 makes
            // Format return "2".
            _format = format.ToString();
           
            _textId = textId;
            _helpId = helpId;
            _unitTextId = unitTextId;
            _translationDictionary = translationDictionary;
        }

        public MenuItemValueType ValueType => MenuItemValueType.Numeric;

        public IVariableValue Min => _min;

        public IVariableValue Max => _max;

        public IVariableValue Value => _value;

        /// <summary>
        /// Translated from UnitTextId on each read, unlike the choice-list parameter's empty unit.
        /// </summary>
        public string Unit => _translationDictionary[UnitTextId];

        public string Format => _format;

        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            // A numeric parameter has no choices, so each call returns a new empty list rather
            // than null.
            return new List<IConversionPair>();
        }

        public bool IsVisible => true;

        public string Text => _translationDictionary[TextId];

        public string HelpText => _translationDictionary[HelpId];

        public ushort TextId => _textId;

        public ushort HelpId => _helpId;

        public ushort UnitTextId => _unitTextId;
    }
}
