using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    /// <summary>
    /// Base of the parameter entries of a drive menu: the value, limits, unit and choices are the
    /// screen row's members, read through the data element factory on each access.
    /// </summary>
    public abstract class MenuItemBase : MenuElementBase3, IMenuItem, IVariableItem
    {
        protected internal MenuItemBase(
            IReference parentReference,
            IReference reference,
            ICachedDataTableService cachedDataTableService,
            IDataElementFactory dataElementFactory,
            ILogger logger)
            : base(parentReference, reference, cachedDataTableService, dataElementFactory, logger)
        {
        }

        public MenuItemType Type { get; protected set; }

        public Attributes Attributes
        {
            get { return Attributes.None; }
        }

        public IVariableValue Value
        {
            get { return DataElementFactory.GetPropertyVariableValue(Reference, "Data"); }
        }

        public IVariableValue Min
        {
            get { return DataElementFactory.GetPropertyVariableValue(Reference, "Minimum"); }
        }

        public IVariableValue Max
        {
            get { return DataElementFactory.GetPropertyVariableValue(Reference, "Maximum"); }
        }

        /// <summary>
        /// The screen tables hold no default value.
        /// </summary>
        public IVariableValue Default
        {
            get { return null; }
        }

        public ushort DataType
        {
            get { return DataElementFactory.GetDataType(Reference); }
        }

        public string Identifier
        {
            get { return MenuIndex; }
        }

        public string Unit
        {
            get { return DataElementFactory.GetPropertyFormattedValue(Reference, "Units"); }
        }

        public string Format
        {
            get { return null; }
        }

        public byte NumberOfDecimals
        {
            get { return 0; }
        }

        public MenuItemValueType ValueType
        {
            get
            {
                if (!IecTypeTable.IsSupportedType(DataType))
                {
                    return MenuItemValueType.String;
                }

                return GetChoiceList() == null ? MenuItemValueType.Numeric : MenuItemValueType.ChoiceList;
            }
        }

        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            return DataElementFactory.GetConversionPairs(Reference, "Data");
        }

        public string GetFormattedValue(MenuItemProperty value)
        {
            IVariableValue variable = null;
            switch (value)
            {
                case MenuItemProperty.Value:
                    variable = Value;
                    break;
                case MenuItemProperty.Min:
                    variable = Min;
                    break;
                case MenuItemProperty.Max:
                    variable = Max;
                    break;
                case MenuItemProperty.Default:
                    variable = Default;
                    break;
            }

            return variable == null ? null : variable.GetFormattedValue();
        }
    }
}
