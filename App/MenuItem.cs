/*
 * Describes one parameter as a read-only menu entry. The constructor copies text, limits, default,
 * data type, unit and index from an FC menu item, and it takes the current value as already read
 * by the caller. The properties only return those fields. Limits and default are wrapped in new
 * VariableValue objects built from their string forms. GetFormattedValue formats any of the four
 * values with Format, which the constructor picks by data type.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Transport.FC.DataModel;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
  public class MenuItem : IMenuItem, IMenuElement, IDataElement, IVisibleItem, IVariableItem
  {
    private readonly IReference m_reference;

    private readonly bool m_isMenu;
    private readonly string m_menuIndex;
    private readonly bool m_isVisible;
    private readonly string m_text;
    private readonly string m_helpText;

    private readonly Attributes m_attributes;
    private readonly MenuItemType m_type;
    private readonly MenuItemValueType m_valueType;
    
    private readonly IVariableValue m_min;
    private readonly IVariableValue m_max;
    private readonly IVariableValue m_value;
    private readonly IVariableValue m_default;

    private readonly ushort m_dataType;
    private readonly string m_unit;

    private readonly string m_identifier;
    private readonly string m_conversionIndex;

    private readonly byte m_numberOfDecimals;
    private readonly string m_format;

    public MenuItem(IReference reference, IFCMenuItem fcMenuItem, IVariableValue value, List<FormatConversionPair> choices)
    {
      m_reference = reference;

      // Every item is a leaf and is visible, with no attributes.
      m_isMenu = false;
      m_menuIndex = fcMenuItem.MenuIndex;
      m_isVisible = true;
      m_text = fcMenuItem.Text;
      m_helpText = fcMenuItem.HelpText;

      m_attributes = Attributes.None;
      // Read-only items are reported as ReadOnlyParameter; all others as Parameter.
      m_type = fcMenuItem.IsReadOnly ? MenuItemType.ReadOnlyParameter : MenuItemType.Parameter;
      // Text data types are treated as strings; every other type is treated as numeric.
      m_valueType = DataCodec.IsTextType((ushort)fcMenuItem.DataType) ? MenuItemValueType.String : MenuItemValueType.Numeric;

      m_min = new VariableValue
      {
        ValueAsString = fcMenuItem.LowerLimit
      };
      m_max = new VariableValue
      {
        ValueAsString = fcMenuItem.UpperLimit
      };
      m_default = new VariableValue
      {
        ValueAsString = fcMenuItem.Default
      };
      m_value = value;

      m_dataType = (ushort)fcMenuItem.DataType;
      m_unit = fcMenuItem.Unit;

      // Identifier and MenuIndex both hold the item's MenuIndex.
      m_identifier = fcMenuItem.MenuIndex;
      m_conversionIndex = fcMenuItem.ConversionIndex;

      // NumberOfDecimals is always 0.
      m_numberOfDecimals = 0;
      // This check reads the DataType property, which returns m_dataType. It relies on m_dataType
      // being assigned above, before this point.
      if (DataType == (ushort) FcDataType.FcText)
      {
        m_format = EncodedStrings.GetMessage(6805);
      }
      else
      {
	// For every type other than FcText, the conversion index string is used as the format.
	m_format = fcMenuItem.ConversionIndex;
      }
    }

    public IReference Reference
    {
      get { return m_reference; }
    }

    public bool IsMenu
    {
      get { return m_isMenu; }
    }

    public string MenuIndex
    {
      get { return m_menuIndex; }
    }

    public bool IsVisible
    {
      get { return m_isVisible; }
    }

    public string Text
    {
      get { return m_text; }
    }

    public string HelpText
    {
      get { return m_helpText; }
    }

    public Attributes Attributes
    {
      get { return m_attributes; }
    }

    public MenuItemType Type
    {
      get { return m_type; }
    }

    public MenuItemValueType ValueType
    {
      get { return m_valueType; }
    }

    public IVariableValue Min
    {
      get { return m_min; }
    }

    public IVariableValue Max
    {
      get { return m_max; }
    }

    public IVariableValue Value
    {
      get { return m_value; }
    }

    public IVariableValue Default
    {
      get { return m_default; }
    }

    public ushort DataType
    {
      get { return m_dataType; }
    }

    public string Unit
    {
      get { return m_unit; }
    }

    public string Identifier
    {
      get { return m_identifier; }
    }

    public string ConversionIndex
    {
      get { return m_conversionIndex; }
    }

    public IList<IConversionPair> GetChoiceList(int arrayIndex = 0) {
      IList<IConversionPair> retVal = new List<IConversionPair>();

      return retVal;
    }

    public string Format
    {
      get { return m_format; }
    }

    public byte NumberOfDecimals
    {
      get { return m_numberOfDecimals; }
    }

    /// <summary>
    /// Any MenuItemProperty other than the four listed throws ArgumentException.
    /// </summary>
    public string GetFormattedValue(MenuItemProperty value)
    {
      switch (value)
      {
        case MenuItemProperty.Default:
          return Default.GetFormattedValue(Format);
        case MenuItemProperty.Max:
          return Max.GetFormattedValue(Format);
        case MenuItemProperty.Min:
          return Min.GetFormattedValue(Format);
        case MenuItemProperty.Value:
          return Value.GetFormattedValue(Format);
        default:
          throw new System.ArgumentException();
      }
    }
  }
}
