/*
 * Wraps a menu item as a wizard parameter, taking range, unit, format and choices from the item
 * while adding optional visibility masks and optional translated text. The constructor fixes all
 * state: each mask is built only when both its flag and its data are present, and array items get
 * their value regrouped under the array mask. Choice visibility and display text are worked out on
 * each read rather than stored.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Wizard;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
	public class MenuParameter : IWizardParameter, IVariableItem, IVisibleItem
	{
		private readonly IMenuItem _menuItem;

		private readonly bool _useTranslation;

		private readonly IParameterIndices _choiceMask;

		private readonly IParameterIndices _arrayMask;

		private readonly ITranslationDictionary _translations;

		private readonly IVariableValue _value;

		private readonly ushort _textId;

		private readonly ushort _helpId;

		public MenuParameter(IMenuItem menuItem, bool hasChoiceMask, bool hasArrayMask, bool isArray, byte[] choiceMaskData, byte[] arrayMaskData, bool useTranslation, ushort textId, ushort helpId, ITranslationDictionary translations)
		{
			_menuItem = menuItem;
			_useTranslation = useTranslation;
			_textId = textId;
			_helpId = helpId;
			_translations = translations;
			// A mask needs both the flag and non-null data; otherwise the field stays null, which
			// GetChoiceList treats as no mask at all.
			if (hasChoiceMask && choiceMaskData != null)
			{
				_choiceMask = new ArrayIndexMask(choiceMaskData, true);
			}
			if (hasArrayMask && arrayMaskData != null)
			{
				_arrayMask = new ArrayIndexMask(arrayMaskData, true);
			}
			if (isArray)
			{
				IList<FormattedVariable> list = new List<FormattedVariable>();
				for (int i = 0; i < menuItem.Value.Count; i++)
				{
					// Each element is converted with as, so an element that is not a
					// FormattedVariable enters the list as null instead of throwing.
					list.Add(((GARDEZO.Core.Platform.Data.Collection.ICollection<IVariableValue>)menuItem.Value)[i] as FormattedVariable);
				}
				_value = new VariableValueGroup(list, menuItem.Value.DataType, _arrayMask, 0);
			}
			else
			{
				_value = menuItem.Value;
			}
		}

		public MenuItemValueType ValueType => _menuItem.ValueType;

		public IVariableValue Min => _menuItem.Min;

		public IVariableValue Max => _menuItem.Max;

		public IVariableValue Value => _value;

		public string Unit => _menuItem.Unit;

		public string Format => _menuItem.Format;

		public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
		{
			List<IConversionPair> list = new List<IConversionPair>();
			IList<IConversionPair> choiceList = ((IVariableItem)_menuItem).GetChoiceList(arrayIndex);
			if (choiceList != null)
			{
				for (int i = 0; i < choiceList.Count; i++)
				{
					IConversionPair conversionPair = choiceList[i];
					// An entry is visible only when the menu item marks it visible and, if a
					// choice mask exists, the mask also allows its position i; an entry hidden by
					// the mask is still listed, just with isVisible false.
					bool isVisible = (_choiceMask != null) ? (conversionPair.IsVisible && _choiceMask.GetIsVisible((ushort)i)) : conversionPair.IsVisible;
					list.Add(new ChoiceItem(conversionPair.Name, conversionPair.Value, isVisible));
				}
			}
			return list;
		}

		public bool IsVisible => true;

		/// <summary>
		/// With translation on, the text comes from the dictionary keyed by the id given to the
		/// constructor, and the menu item's own text is ignored.
		/// </summary>
		public string Text => _useTranslation ? _translations[TextId] : _menuItem.Text;

		public string HelpText => _useTranslation ? _translations[HelpId] : _menuItem.HelpText;

		public ushort TextId => _textId;

		public ushort HelpId => _helpId;

		public ushort UnitTextId => 0;
	}
}
