/*
 * Describes one parameter in a menu by joining several data tables: the element's own row locates
 * a detail row in the menu-item table, which supplies limits, format, unit, choice-list key and
 * visibility, while the choice table and the German and English name tables turn keys into display
 * text. Live values are read through the variable service with a reference built from the
 * configuration row. GetFormattedValue renders Min, Max, Default or Value, preferring a matching
 * choice name over numeric formatting. Lookups are cached in fields after the first non-null
 * result; lookups that find nothing return null and run again on the next access.
 */
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Subclasses only choose Type; everything else lives here.
    /// </summary>
    public abstract class ParameterItemBase : DataTableElement, IMenuItem, IVisibleItem, IVariableItem
    {
        #region private fields

        /// <summary>
        /// Searched by Parent_ID and Parent_Index to find the detail row that DataRow returns.
        /// </summary>
        private readonly IDataTable _menuItemTable;
        /// <summary>
        /// Rows grouped by COConfiguration_Fx; each supplies a choice Index plus the Locale_Fx and
        /// Id used to find its display name.
        /// </summary>
        private readonly IDataTable _choiceTable;
        /// <summary>
        /// Name tables that GetUnitHelpDataTable returns for "en-GB" and "de-DE"; they are searched
        /// by Id and provide a Name column.
        /// </summary>
        private readonly IDataTable _languageEn;
        private readonly IDataTable _languageDe;
        /// <summary>
        /// Caches for Unit, GetChoiceList, DataRow, Min, Max and Default; each stays null until its
        /// lookup succeeds.
        /// </summary>
        private string _unit;
        private Attributes _attributes;
        private IList<IConversionPair> _choices;
        private IDataTableRow _dataTableRow;
        private IVariableValue _min;
        private IVariableValue _max;
        private IVariableValue _default;

        #endregion

        #region constructor

        public ParameterItemBase(IDataTableRow dataTableRow, IDataTable menuItemTable, IDataTable languageTable,
            IDataTable choiceTable, IDataTable languageEnTable, IDataTable languageDeTable, IVariableValueService variableValueService, IReferenceFactory referenceFactory, bool isExpanded)
            : base(dataTableRow, languageTable, variableValueService, referenceFactory, isExpanded)
        {
            _menuItemTable = menuItemTable;
            _choiceTable = choiceTable;
            _languageEn = languageEnTable;
            _languageDe = languageDeTable;
        }

        #endregion

        public abstract MenuItemType Type { get; }


        public Attributes Attributes
        {
            get
            {
                return _attributes;
            }
            private set
            {
                _attributes = value;
            }
        }

        public MenuItemValueType ValueType
        {
            get
            {
                // Decided in order: an unsupported IEC data type is shown as text, otherwise the
                // presence of a choice list decides between a choice list and a plain number.
                if (!IecTypeTable.IsSupportedType(this.DataType))
                {
                    return MenuItemValueType.String;
                }
                else if (GetChoiceList() == null)
                {
                    return MenuItemValueType.Numeric;
                }
                else
                {
                    return MenuItemValueType.ChoiceList;
                }
            }
        }

        public IVariableValue Min
        {
            // Min and Max are read from the detail row and Default from ConfigRow; a null result
            // is not stored, so the lookup repeats on each access.
            get { return _min ?? (_min = FindVariableValue("Min", "MinValue", DataRow)); }
        }

        public IVariableValue Max
        {
            get { return _max ?? (_max = FindVariableValue("Max", "MaxValue", DataRow)); }
        }

        public IVariableValue Value
        {
            get
            {
                // Not cached: each access reads the current value through the variable service
                // using this item's Format, and yields null when the read is not Ok.
                var adi = VariableService.GetVariableValue(Reference, DataType, Format);
                if (!adi.Ok)
                {
                    return null;
                }

                return adi.Value;
            }
        }

        public IVariableValue Default
        {
            get { return _default ?? (_default = FindVariableValue("Default", null, ConfigRow)); }
        }

        public string Unit
        {
            get
            {
                if (_unit != null)
                {
                    return _unit;
                }

                // The detail row's Unit cell both picks the name table and is the Id matched in
                // it; a value that picks no table gives a null unit.
                IDataTable helpDataTable = GetUnitHelpDataTable(DataRow["Unit"]?.ToString());

                if (helpDataTable == null)
                {
                    return null;
                }

                var helpDataTableRow = helpDataTable.Rows.Select("Id", DataRow["Unit"]?.ToString(), SelectQuery.Equals);

                if (helpDataTableRow.Count > 0)
                {
                    // Only a found name is cached; a missing row leaves _unit null so the lookup
                    // repeats.
                    return _unit = helpDataTableRow[0]["Name"]?.ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string Identifier
        {
            get { return $"{DataRow["BmIdx"]}"; }
        }

        /// <summary>
        /// Pairs each choice row sharing the detail row's COConfiguration_Fx key with the Name
        /// found by its Id in the table its Locale_Fx picks; an empty key or no matching rows gives
        /// null, which is not cached.
        /// </summary>
        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            if (_choices != null)
            {
                return _choices;
            }

            List<IConversionPair> choiceList = new List<IConversionPair>();

            if (string.IsNullOrEmpty(DataRow["COConfiguration_Fx"]?.ToString()))
            {
                return null;
            }

            var choiceDataTableRows = _choiceTable.Rows.Select("COConfiguration_Fx", DataRow["COConfiguration_Fx"]?.ToString(), SelectQuery.Equals);

            if (choiceDataTableRows.Count <= 0)
            {
                return null;
            }

            foreach (var choiceRow in choiceDataTableRows)
            {
                var choiceList1 = GetUnitHelpDataTable(choiceRow["Locale_Fx"]?.ToString()).Rows.Select("Id", choiceRow["Id"]?.ToString(), SelectQuery.Equals);

                // int.Parse requires the Index cell to hold an integer; the name comes from the
                // first matching row of the name table.
                choiceList.Add(new ConversionOption(int.Parse(choiceRow["Index"].ToString()), choiceList1[0]["Name"]?.ToString()));
            }

            return _choices = choiceList;
        }

        public string Format
        {
            get
            {
                byte numberOfDecimals;
                // A plain byte in AIFormat_Fx is used directly and re-rendered, so "03" becomes
                // "3"; otherwise FindVariableValue resolves it, and null means no format.
                if (byte.TryParse(DataRow["AIFormat_Fx"].ToString(), out numberOfDecimals))
                {
                    return numberOfDecimals.ToString();
                }

                IVariableValue vd = FindVariableValue("AIFormat_Fx", "NumberOfDecimal", DataRow);
                if (vd != null)
                {
                    return vd.ValueAsString;
                }

                return null;
            }
        }

        public byte NumberOfDecimals
        {
            get
            {
                byte numberOfDecimals = 0;
                byte number;
                if (byte.TryParse(this.Format, out number))
                {
                    // Only the last decimal digit of the format counts, e.g. Format "12" gives 2;
                    // a missing or non-byte format gives 0.
                    numberOfDecimals = (byte)(number % 10);
                }
                return numberOfDecimals;
            }
        }


        public string GetFormattedValue(MenuItemProperty value)
        {
            IVariableValue variable = null;

            switch (value)
            {
                case MenuItemProperty.Value:
                    variable = this.Value;
                    break;
                case MenuItemProperty.Max:
                    variable = this.Max;
                    break;
                case MenuItemProperty.Min:
                    variable = this.Min;
                    break;
                case MenuItemProperty.Default:
                    variable = this.Default;
                    break;
                default:
                    break;
            }

            if (variable == null)
            {
                return null;
            }

            // Unknown properties and missing values return null; otherwise the value goes through
            // the choice list when there is one, else through Format.
            return this.GetFormattedValue(variable, this.GetChoiceList(), this.Format);
        }

        public override string HelpText
        {
            get
            {
                return string.Format("{0}", DataRow["BmIdx"]);
            }
        }

        private string GetFormattedValue(IVariableValue variableValue, IList<IConversionPair> conversionList, string format = null)
        {
            if (conversionList == null)
            {
                // With no choice list the value is formatted with the given format, which the
                // public overload passes as this.Format.
                return variableValue.GetFormattedValue(format);
            }

            foreach (var conversionPair in conversionList)
            {
                // The value is converted with EndianBitConverter.ToInt32 and compared with each
                // choice index, e.g. choices 0 and 1 with a value of 1 return the second choice's
                // name.
                if (conversionPair.Value == EndianBitConverter.ToInt32(variableValue.ValueAsDouble))
                {
                    return conversionPair.Name;
                }
            }

            // No choice matched, so the value falls back to numeric formatting with this item's
            // Format.
            return variableValue.GetFormattedValue(this.Format);
        }

        /// <summary>
        /// reference to the menuitem
        /// </summary>
        public override IReference Reference
        {
            get
            {
                // A BmAdr in the configuration row gives an index reference, otherwise the BmIdx
                // identifier is used; both pass through Convert.ToInt16, so the cell must hold a
                // number from -32768 to 32767.
                if (ConfigRow["BmAdr"] != null)
                {
                    short menuIndex = Convert.ToInt16(ConfigRow["BmAdr"]);
                    return ReferenceFactory.CreateHmiIndexReference(menuIndex, false);
                }
                else
                {
                    return ReferenceFactory.CreateHmiIdentifierReference(Convert.ToInt16(this.Identifier));
                }
            }
        }


        public override bool IsMenu
        {
            get
            {
                return false;
            }
        }

        #region private methods

        private IDataTable GetUnitHelpDataTable(string locale)
        {
            // Only the exact strings "de-DE" and "en-GB" map to a table; any other value, null
            // included, gives null.
            switch (locale)
            {
                case "de-DE":
                    return _languageDe;
                case "en-GB":
                    return _languageEn;
                default:
                    return null;
            }
        }

        #endregion

    #region private properties

        private IDataTableRow DataRow
        {
            get
            {
                if (_dataTableRow != null)
                {
                    return _dataTableRow;
                }

                // The detail row is the first menu-item row whose Parent_ID and Parent_Index both
                // equal this element's Row; it is cached once found, while null is returned
                // without caching.
                var rows = _menuItemTable.Rows.Select("Parent_ID", Row["Parent_ID"]?.ToString(), SelectQuery.Equals).Select("Parent_Index", Row["Parent_Index"]?.ToString(), SelectQuery.Equals);
                if (rows.Count > 0)
                {
                    return _dataTableRow = rows[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public override bool IsVisible
        {
            get
            {
                if (!base.IsVisible)
                    return false;

                // Visible unless the base hides it or the detail row's AiHideVis value is nonzero;
                // a missing AiHideVis value counts as visible.
                IVariableValue vd = this.FindVariableValue("AiHideVis", "AiHideVis", this.DataRow);

                if (vd == null)
                {
                    return true;
                }

                return vd.ValueAsDouble == 0;
            }
        }

        #endregion
    }
}
