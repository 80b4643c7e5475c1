/*
 * Menu item for a parameter on an option board reached through a field bus channel. The loader row
 * supplies the parameter number and data type, the reference factory turns them into an HMI index
 * reference on that channel, and the variable value service reads the live value through it.
 * GetFormattedValue picks one of Value, Max, Min or Default and formats it with Format.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    public partial class OptionBoardParameterItem : MenuElementBase2, IMenuItem
    {
        private readonly byte hmiIndex;
        private readonly IVariableValueService variableValueService;
        private readonly IReferenceFactory referenceFactory;
        private readonly bool useAbsolutNoRodePosition;
        private ushort dataType = 0;
        private Attributes attributes;
        private MenuItemValueType valueType;
        private IVariableValue min;
        private IVariableValue max;
        private IVariableValue defaultValue;
        private string unit;
        private string id;
        private string format;
        private byte numberOfDecimals;

        /// <summary>
        /// fieldBusChannel is kept as hmiIndex and passed as the channel argument when Reference
        /// builds its HMI index reference. The loader row, data set, table, name and menu index go
        /// to the base.
        /// </summary>
        public OptionBoardParameterItem(byte fieldBusChannel, string name, IDataTableRow currentRowInLoaderDataTable, GARDEZO.Core.DataTable.IDataSet dataset, IDataTable loaderTable, IVariableValueService variableValueService, IReferenceFactory referenceFactory, bool useAbsolutNoRodePosition, string menuIndex)
            : base(name, currentRowInLoaderDataTable, dataset, loaderTable, menuIndex)
        {
            this.hmiIndex = fieldBusChannel;
            this.variableValueService = variableValueService;
            this.referenceFactory = referenceFactory;
            this.useAbsolutNoRodePosition = useAbsolutNoRodePosition;
        }

        public override bool IsMenu { get { return false; } }


        public Attributes Attributes
        {
            get { return this.attributes; }
            private set { this.attributes = value; }
        }

        public MenuItemType Type
        {
            get { return MenuItemType.OptionBoardParameter; }
        }

        public MenuItemValueType ValueType
        {
            get { return this.valueType; }
            private set { this.valueType = value; }
        }

        public IVariableValue Min
        {
            get { return this.min; }
            private set { this.min = value; }
        }

        public IVariableValue Max
        {
            get { return this.max; }
            private set { this.max = value; }
        }

        public IVariableValue Value
        {
            get
            {
                // Each read goes to the service with the current Reference, DataType and Format,
                // so nothing is cached. A result whose Ok flag is false comes back as null.
                var returnValue = this.variableValueService.GetVariableValue(this.Reference, this.DataType, this.Format);
                if (!returnValue.Ok)
                {
                    return null;
                }

                return returnValue.Value;
            }
        }

        public IVariableValue Default
        {
            get { return this.defaultValue; }
            private set { this.defaultValue = value; }
        }

        public ushort DataType
        {
            get
            {
                // 0 marks the cached type as not yet read, so the DataType column is converted
                // once, but a row whose DataType is itself 0 is re-read on every access.
                // Convert.ToUInt16 throws if the column value cannot be converted to a number from
                // 0 to 65535.
                if (this.dataType == 0)
                {
                    this.dataType = System.Convert.ToUInt16(this.row["DataType"]);
                }

                return this.dataType;
            }
        }

        public string Unit
        {
            get { return this.unit; }
            private set { this.unit = value; }
        }

        public string Identifier
        {
            get { return this.id; }
            private set { this.id = value; }
        }


        public string Format
        {
            get { return this.format; }
            private set { this.format = value; }
        }

        public byte NumberOfDecimals
        {
            get { return this.numberOfDecimals; }
            private set { this.numberOfDecimals = value; }
        }

        public string GetFormattedValue(MenuItemProperty value)
        {
            IVariableValue variable = null;
            // A property not listed here leaves variable null, as does a null from Value when the
            // read fails, and the method then returns null instead of formatting.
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
            }

            if (variable == null)
            {
                return null;
            }

            // Formatting uses this item's Format string, and no choice list lookup happens here.
            return variable.GetFormattedValue(this.Format);
        }

        /// <summary>
        /// Option board parameters carry no choice list, so their values read as numbers.
        /// </summary>
        public System.Collections.Generic.IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            return null;
        }

        public override GARDEZO.Core.Common.Reference.IReference Reference
        {
            get
            {
                short index;
                // IDParameter must parse as a 16-bit signed number. "15" gives index 15, while
                // "40000" or non-numeric text makes Reference null, which Value then passes to the
                // service as is.
                if (!short.TryParse(this.row["IDParameter"].ToString(), out index))
                {
                    return null;
                }

                // The false flag and the stored channel set this reference apart from the system
                // parameter one, which passes true and no channel.
                return this.referenceFactory.CreateHmiIndexReference(index, false, this.hmiIndex);
            }
        }
    }
}
