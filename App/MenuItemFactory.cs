/*
 * Wraps drive menu entries and parameters as menu items for display. MenuElement adapts a DDCP
 * menu entry: it builds a reference from the entry's id and looks up its texts through the
 * language service. ParameterMenuItem combines static and dynamic parameter attributes, the cached
 * variable value and enumerated choices to give visibility, item type, limits, display format and
 * formatted values. It builds choice lists lazily and caches them per array index.
 * DelegatingMenuItem keeps the parameter value handling but takes index, visibility and texts from
 * a menu element, unless parameter text data is passed in.
 */
namespace App
{
    using System.Collections.Generic;

    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Common.Variable;
    using GARDEZO.Core.Drive.Data;
    using GARDEZO.Core.Transport.DDCP;
    using GARDEZO.Core.Transport.DDCP.DataModel;
    using GARDEZO.Core.Transport.DDCP.Language;
    using GARDEZO.Core.Variable;
    using GARDEZO.Core.Variable.Formatting;
    using IMenuElement = GARDEZO.Core.Drive.Data.IMenuElement;
    using IDdcpMenuElement = GARDEZO.Core.Transport.DDCP.DataModel.IMenuElement;

    public class MenuElement : IMenuElement, IDataElement, IVisibleItem
    {
        readonly IDdcpMenuElement menuElement;
        readonly ILanguageService languageService;
        readonly IReferenceFactory referenceFactory;

        public MenuElement(IDdcpMenuElement parameter, ILanguageService languageService, IReferenceFactory referenceFactory)
        {
            this.menuElement = parameter;
            this.languageService = languageService;
            this.referenceFactory = referenceFactory;

            // The reference depends only on the menu id, because every other argument is fixed at
            // zero or false; it is built once here and never changed afterwards.
            Reference = referenceFactory.CreateDdcpReference(menuElement.Id, 0, 0, 0, false);
        }

        IReference reference;
        /// <summary>Reference to the variable representing the menu item</summary>
        public IReference Reference { get { return reference; } private set { reference = value; } }

        public EntryType ElementType
        {
            get { return menuElement.Type; }
        }

        /// <summary>Whether or not the menu item is a menu</summary>
        public bool IsMenu
        {
            get { return menuElement.IsMenuType; }
        }

        /// <summary>
        /// Menus show their translated menu text. Every other entry shows its id in decimal, and
        /// all three branches give the same result, e.g. Id 7 gives "7", 42 gives "42" and 250
        /// gives "250".
        /// </summary>
        public string MenuIndex
        {
            get
            {
                if (IsMenu)
                {
                    return languageService.GetText(menuElement.MenuTextId);
                }
                if (menuElement.Id < 10)
                {
                    return string.Format("{0}", menuElement.Id);
                }
                return menuElement.Id < 100 ? string.Format("{0}", menuElement.Id) : menuElement.Id.ToString();
            }
        }

        #region Implementation of IVisibleItem

        /// <summary>Whether or not the menu item is visible</summary>
        public bool IsVisible
        {
            get { return true; }
        }

        #endregion

        public string Text
        {
            // The text is looked up through the language service on every read rather than stored.
            get { return languageService.GetText(menuElement.TextId); }
        }

        public string HelpText
        {
            get { return languageService.GetText(menuElement.HelpTextId); }
        }
    }

    public class ParameterMenuItem : IMenuItem, IMenuElement, IDataElement, IVisibleItem, IVariableItem
    {
        readonly IParameterTextIdResponse parameterDataTextId;
        readonly IParameterTextResponse parameterData;
        readonly bool alwaysVisible;
        readonly IReference reference;
        readonly IStaticParameterAttributes staticData;
        readonly IDynamicParameterAttributes dynamicData;
        readonly ICachedVariableValueService cachedVariableValueService;
        /// <summary>
        /// Empty until Value is first read. It then holds the cached value, so later changes in the
        /// cache service are not seen by this instance.
        /// </summary>
        IVariableValue value;
        readonly ILanguageService languageService;
        readonly IDDCPDataModelService dataModelService;
        readonly bool showParameterAsHex;
        /// <summary>
        /// Choice lists keyed by array index; the key -1 (everything) holds the list built without
        /// per-index visibility.
        /// </summary>
        readonly Dictionary<int, IList<IConversionPair>> choiceLists = new Dictionary<int, IList<IConversionPair>>();

        public ParameterMenuItem(IReference reference,
            IStaticParameterAttributes staticData, IDynamicParameterAttributes dynamicData,
            ICachedVariableValueService cachedVariableValueService, ILanguageService languageService, IDDCPDataModelService dataModelService,
            bool showRequreHexAsHex = true,
            IParameterTextIdResponse parameterDataTextId = null, IParameterTextResponse parameterData = null, bool alwaysVisible = false)
        {
            this.parameterDataTextId = parameterDataTextId;
            this.parameterData = parameterData;
            this.alwaysVisible = alwaysVisible;
            this.reference = reference;
            this.staticData = staticData;
            this.dynamicData = dynamicData;
            this.cachedVariableValueService = cachedVariableValueService;
            this.languageService = languageService;
            this.dataModelService = dataModelService;
            showParameterAsHex = showRequreHexAsHex;
        }

        #region Implementation of IMenuItem

        /// <summary>Whether or not the menu item is a menu</summary>
        public bool IsMenu
        {
            get { return false; }
        }

        /// <summary>A reference to the drive's variable representing this menu item</summary>
        public IReference Reference
        {
            get { return reference; }
        }

        public virtual string MenuIndex
        {
            get { return Identifier; }
        }

        public virtual bool IsVisible
        {
            get
            {
                // alwaysVisible overrides the access check. Without it, the item is hidden when
                // access is AtHidden, the enum's default value, or PasswordSettingLcpNoAccess.
                if (alwaysVisible)
                {
                    return true;
                }

                var access = dynamicData.ParameterAccess;
                return access != ParameterAccess.AtHidden
                    && access != default(ParameterAccess)
                    && access != ParameterAccess.PasswordSettingLcpNoAccess;
            }
        }

        public virtual string Text
        {
            get
            {
                if (parameterData == null)
                {
                    // Texts come from parameterData when it is given, otherwise from the text id
                    // through the language service, and are null when neither was supplied.
                    return parameterDataTextId != null ? languageService.GetText(parameterDataTextId.TextId) : null;
                }

                return parameterData.Text;
            }
        }

        public virtual string HelpText
        {
            get
            {
                if (parameterData == null)
                {
                    return parameterDataTextId != null ? languageService.GetText(parameterDataTextId.HelpTextId) : null;
                }
                return parameterData.HelpText;
            }
        }

        public Attributes Attributes
        {
            get
            {
                // Both password access levels mark the item PasswordProtected, and items created
                // with parameterData are flagged Dynamic.
                var a = Attributes.None;
                switch (dynamicData.ParameterAccess)
                {
                    case ParameterAccess.PasswordSettingLcpNoAccess:
                    case ParameterAccess.PasswordSettingLcpReadOnly:
                        a |= Attributes.PasswordProtected;
                        break;
                }

                if (parameterData != null)
                {
                    a |= Attributes.Dynamic;
                }
                return a;
            }
        }

        public MenuItemType Type
        {
            // Only AtReadwrite access gives an editable Parameter; every other access level,
            // hidden ones included, gives ReadOnlyParameter.
            get { return dynamicData.ParameterAccess == ParameterAccess.AtReadwrite ? MenuItemType.Parameter : MenuItemType.ReadOnlyParameter; }
        }

        public MenuItemValueType ValueType
        {
            get
            {
                // Calling GetChoiceList here builds and caches the list for array index 0, which
                // may query the data model service. A numeric type with no static choice list is
                // plain Numeric.
                if (DataCodec.IsNumericType(DataType))
                {
                    if (GetChoiceList() != null)
                    {
                        return MenuItemValueType.ChoiceList;
                    }
                    return MenuItemValueType.Numeric;
                }

                if (DataCodec.IsTextType(DataType))
                {
                    return MenuItemValueType.String;
                }

                return MenuItemValueType.Custom;
            }
        }

        public IVariableValue Min
        {
            // A text id of 0 means no limit text. The numeric limit comes from the dynamic
            // attributes, and the item's data type, hex flag and Format are passed with it.
            get { return new StaticStringVariable(staticData.MinTextId == 0 ? null : languageService.GetText(staticData.MinTextId), DataType, showParameterAsHex, dynamicData.ParameterMinLimit, 0, 0, Format); }
        }

        public IVariableValue Max
        {
            // Built the same way as Min, from the maximum text id and the dynamic maximum limit.
            get { return new StaticStringVariable(staticData.MaxTextId == 0 ? null : languageService.GetText(staticData.MaxTextId), DataType, showParameterAsHex, dynamicData.ParameterMaxLimit, 0, 0, Format); }
        }

        public IVariableValue Value
        {
            // The value is fetched from the cache service on the first read only; see the value
            // field.
            get { return value ?? (value = cachedVariableValueService.GetCachedVariableValue(reference).Value); }
        }

        public IVariableValue Default
        {
            get { return null; }
        }

        public ushort DataType
        {
            get { return (ushort)staticData.DataType; }
        }

        public string Unit
        {
            get { return dynamicData.UnitText; }
        }

        public string Identifier
        {
            get { return reference.ParameterOrMenuNumber.ToString(); }
        }

        /// <summary>
        /// Array index used to build a choice list without asking the data model service for
        /// per-index visibility, so every choice is marked visible.
        /// </summary>
        const int everything = -1;

        /// <summary>
        /// Returns null unless the static flags mark the parameter as enumerated. The index is cast
        /// to byte, so 256 becomes 0. Only the first entry of the service's result is used, and a
        /// null or empty result gives null.
        /// </summary>
        IParameterChoices GetChoices(int index = 0)
        {
            if ((staticData.Flags & ParameterFlags.EnumeratedParameter) != ParameterFlags.EnumeratedParameter)
            {
                return null;
            }

            var list = dataModelService.GetParameterChoices(new List<IParameterReference>
            {
                new ParameterReference(reference.ParameterOrMenuNumber, (byte)index, reference.ParameterSetup, 0)
            });

            if (list != null)
            {
                if (list.Count > 0)
                {
                    return list[0];
                }
            }

            return null;
        }

        /// <summary>
        /// A cached list is returned as the same instance. A missing static choice list returns
        /// null without caching it, so that case is checked again on each call.
        /// </summary>
        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            if (choiceLists.ContainsKey(arrayIndex))
            {
                return choiceLists[arrayIndex];
            }

            if (staticData.ChoiceList == null)
            {
                return null;
            }

            var choiceList = new List<IConversionPair>();
            IParameterChoices parameterChoices = null;
            if (arrayIndex != everything)
            {
                parameterChoices = GetChoices(arrayIndex);
            }
            // Position of the choice in the static list. It is passed to GetIsVisible to pick that
            // choice's visibility from the per-index choices.
            ushort i = 0;

            foreach (IChoice c in staticData.ChoiceList)
            {
                var isVisible = true;
                if (parameterChoices != null)
                {
                    isVisible = parameterChoices.GetIsVisible(i);
                }
                // The last argument is true only for parameter number 1.
                choiceList.Add(new ChoiceConversionPair(c, languageService, isVisible, reference.ParameterOrMenuNumber == 1));
                i++;
            }

            // The list is stored under its index so that later calls, including those from
            // ValueType and the formatting methods, reuse it.
            choiceLists.Add(arrayIndex, choiceList);
            return choiceList;
        }

        /// <summary>
        /// An octet separator takes precedence, then a mapped display format. Unformatted values
        /// fall back to the negated scale as text, e.g. Scale 2 gives "-2" and Scale 0 gives "0".
        /// </summary>
        public string Format
        {
            get
            {
                if (staticData.OctetSeparator != null)
                {
                    return staticData.OctetSeparator;
                }

                return staticData.DisplayFormat != DisplayFormat.Unformatted
                    ? FormatDisplayFormat(staticData.DisplayFormat)
                    : (staticData.Scale * -1).ToString();
            }
        }

        /// <summary>
        /// Maps a display format to the pattern string passed on to value formatting. Formats not
        /// listed give null, which then reaches Min, Max and the formatted value as the format.
        /// </summary>
        string FormatDisplayFormat(DisplayFormat displayFormat)
        {
            switch (displayFormat)
            {
                case DisplayFormat.Binary:
                    return "bb";
                case DisplayFormat.Hex:
                    return "H2";
                case DisplayFormat.D:
                    return "D";
                case DisplayFormat.Dhm:
                    return "dD:hh:mm";
                case DisplayFormat.Dhms:
                    return "dD:hh:mm:ss";
                case DisplayFormat.Dhmw:
                    return "dD:hh:mm:ww";
                case DisplayFormat.Hm:
                    return "hh:mm";
                case DisplayFormat.Hms:
                    return "hh:mm:ss";
                case DisplayFormat.Hmsms:
                    return "hh:mm:ss:ms";
                default:
                    return null;
            }
        }

        public byte NumberOfDecimals
        {
            get { return staticData.Scale; }
        }
        /// <summary>
        /// Only Value, Max and Min produce text; any other property leaves the value null and
        /// returns null. Choice names come from the everything list, so per-index visibility does
        /// not affect them.
        /// </summary>
        public string GetFormattedValue(MenuItemProperty value)
        {
            IVariableValue variableVale = null;
            switch (value)
            {
                case MenuItemProperty.Value:
                    variableVale = Value;
                    break;
                case MenuItemProperty.Max:
                    variableVale = Max;
                    break;
                case MenuItemProperty.Min:
                    variableVale = Min;
                    break;
            }

            return variableVale == null ? null : GetFormattedValue(variableVale, GetChoiceList(everything), Format);
        }

        /// <summary>
        /// Without a choice list the value is formatted with the given format. With one, array
        /// values (Count &gt; 0) list the names of every matching pair, and null elements are
        /// skipped.
        /// </summary>
        string GetFormattedValue(IVariableValue value, IList<IConversionPair> choiceList, string format = null)
        {
            if (choiceList == null)
            {
                return value.GetFormattedValue(format);
            }

            if (value.Count > 0)
            {
                var sb = "";
                for (int i = 0; i < value.Count; i++)
                {
                    foreach (IConversionPair pair in choiceList)
                    {
                        if (value[i] != null)
                        {
                            if (pair.Value == EndianBitConverter.ToInt32(value[i].ValueAsDouble))
                            {
                                sb += string.Format("{0},", pair.Name);
                            }
                        }
                    }
                }
                // Drops the trailing comma. For example, elements 0 and 2 with pairs 0 "Off" and 2
                // "On" give "[Off,On]", and no matches give "[]".
                return string.Format("[{0}]", sb.Length > 0 ? sb.Remove(sb.Length - 1) : sb);
            }

            // A single value returns the name of the first matching pair. If no pair matches, it
            // falls back to ordinary formatting with this item's Format.
            foreach (IConversionPair pair in choiceList)
            {
                if (pair.Value == EndianBitConverter.ToInt32(value.ValueAsDouble))
                {
                    return pair.Name;
                }
            }

            return value.GetFormattedValue(Format);
        }

        #endregion
    }

    /// <summary>
    /// Passes the menu element's reference and no text id to the base, then overrides index,
    /// visibility and texts with values from the menu element.
    /// </summary>
    public class DelegatingMenuItem : ParameterMenuItem
    {
        readonly IMenuElement menuElement;
        readonly IParameterTextResponse parameterData;

        public DelegatingMenuItem(IMenuElement menuElement,
            IStaticParameterAttributes staticData, IDynamicParameterAttributes dynamicData,
            ICachedVariableValueService cachedVariableValueService, ILanguageService languageService, IDDCPDataModelService dataModelService,
            IParameterTextResponse parameterData = null, bool showRequreHexAsHex = true)
            : base(menuElement.Reference, staticData, dynamicData, cachedVariableValueService, languageService, dataModelService, showRequreHexAsHex, null, parameterData)
        {
            this.menuElement = menuElement;
            // A separate copy is kept because the base class field is private, and the text
            // overrides below need it.
            this.parameterData = parameterData;
        }

        public override string MenuIndex
        {
            get { return menuElement.MenuIndex; }
        }

        public override bool IsVisible
        {
            // Visibility comes entirely from the menu element, so the base checks on access level
            // and alwaysVisible are not used.
            get { return menuElement.IsVisible; }
        }

        public override string Text
        {
            // Parameter text data, when given, wins over the menu element's own text; HelpText
            // follows the same rule.
            get { return parameterData == null ? menuElement.Text : parameterData.Text; }
        }

        public override string HelpText
        {
            get { return parameterData == null ? menuElement.HelpText : parameterData.HelpText; }
        }
    }
}
