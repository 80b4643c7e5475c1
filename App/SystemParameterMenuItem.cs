/*
 * Menu item for a system parameter described by one table row, with a second table of variables
 * supplying units. Limits and default are parsed lazily from the row's text columns according to
 * the row's data type. The live value is read through the variable value service via an HMI index
 * reference derived from IDParameter, and GetFormattedValue turns any of these into display text.
 * Parsed limits, default, data type and unit are cached in fields after their first non-null
 * result.
 */
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;
using System;
using System.Collections.Generic;

namespace App
{
    public class SystemParameterMenuItem : MenuElementBase, IMenuItem
    {
        private readonly IDataTableRow targetRow;
        private readonly IDataTable variables;
        private readonly IVariableValueService variableValueService;
        private readonly GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory;
        private readonly bool useAbsolutNoRodePosition;

        private IVariableValue min;
        private IVariableValue max;
        private IVariableValue defaultValue;
        private string unit;
        private ushort dataType = 0;
        private Attributes attributes;

        /// <summary>
        /// targetRow is also handed to MenuElementBase, and useAbsolutNoRodePosition is forwarded
        /// to each byte conversion and value built in CreateVariableValueFromString.
        /// </summary>
        public SystemParameterMenuItem(IDataTableRow targetRow, IDataTable variables, IVariableValueService variableValueService, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory, bool useAbsolutNoRodePosition)
            : base(targetRow)
        {
            this.targetRow = targetRow;
            this.variables = variables;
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
            get { return MenuItemType.SystemParameter; }
        }

        public MenuItemValueType ValueType
        {
            get
            {
                // Supported IEC types are numeric unless a choice list exists. Because
                // GetChoiceList here returns null, supported types come out Numeric and
                // unsupported types come out String.
                if (IecTypeTable.IsSupportedType(this.DataType))
                {
                    if (this.GetChoiceList() == null)
                    {
                        return MenuItemValueType.Numeric;
                    }
                    else
                    {
                        return MenuItemValueType.ChoiceList;
                    }
                }

                return MenuItemValueType.String;
            }
        }

        public IVariableValue Min
        {
            // ?? keeps the first non-null parse, so an empty column yields null and is parsed
            // again on the next read. Max and Default work the same way.
            get { return this.min ?? (this.min = this.CreateVariableValueFromString("MinValue", this.targetRow)); }
        }

        public IVariableValue Max
        {
            get { return this.max ?? (this.max = this.CreateVariableValueFromString("MaxLimit", this.targetRow)); }
        }

        public IVariableValue Value
        {
            get
            {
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
            // The default is read from the OldIDParameter column.
            get { return this.defaultValue ?? (this.defaultValue = this.CreateVariableValueFromString("OldIDParameter", this.targetRow)); }
        }

        public ushort DataType
        {
            get
            {
                if (this.dataType == 0)
                {
                    this.dataType = Convert.ToUInt16(this.targetRow["DataType"]);
                }

                return this.dataType;
            }
        }

        public string Unit
        {
            get
            {
                if (this.unit != null)
                {
                    return this.unit;
                }

                // Looks up the variables table row whose DataType matches this row's dataType
                // value and caches its UnitShortName. With no match, null is returned and the
                // lookup repeats on the next read.
                var dataType = this.variables.Rows.Select("DataType", this.targetRow["dataType"].ToString(), SelectQuery.Equals);
                if (dataType.Count > 0)
                {
                    return this.unit = dataType[0]["UnitShortName"].ToString();
                }

                return null;
            }
        }

        public string Identifier
        {
            // IDParameter 42 gives "WELVOVIA[42]", since the raw column value is used without
            // parsing.
            get { return string.Format("WELVOVIA[{0}]", this.targetRow["IDParameter"]); }
        }


        private short IdParameter
        {
            get
            {
                short value;
                // When parsing fails the out value is 0, so an unparsable IDParameter becomes
                // parameter 0.
                var success = short.TryParse(this.targetRow["IDParameter"].ToString(), out value);
                return value;
            }
        }

        private short Index
        {
            get
            {
                // The parameter number is passed through CodeMapper.MapCode before it is used as
                // the HMI index.
                return CodeMapper.MapCode(this.IdParameter);
            }
        }


        public IList<IConversionPair> GetChoiceList(int arrayIndex = 0)
        {
            return null;
        }


        public string Format
        {
            get { return null; }
        }

        public byte NumberOfDecimals
        {
            get { return 0; }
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

            // The choice list is null here, so the private overload goes straight to formatting
            // with Format, which is null.
            return this.GetFormattedValue(variable, this.GetChoiceList(), this.Format);
        }

        public override GARDEZO.Core.Common.Reference.IReference Reference
        {
            // Unlike the option board item, this reference uses the mapped Index, true as the flag
            // and no channel.
            get { return this.referenceFactory.CreateHmiIndexReference(this.Index, true); }
        }

        private string GetFormattedValue(IVariableValue variable, IList<IConversionPair> choiceList, string format = null)
        {
            // Without a choice list the value is formatted with the given format. Otherwise the
            // first entry whose Value equals the variable's ValueAsDouble, as converted by
            // EndianBitConverter.ToInt32, supplies its Name, and with no match the value is
            // formatted with Format.
            if (choiceList == null)
            {
                return variable.GetFormattedValue(format);
            }

            foreach (var item in choiceList)
            {
                var conversion = item;
                if (conversion.Value == EndianBitConverter.ToInt32(variable.ValueAsDouble))
                {
                    return conversion.Name;
                }
            }

            return variable.GetFormattedValue(this.Format);
        }


        private IVariableValue CreateVariableValueFromString(string key, IDataTableRow row)
        {
            // Empty column text means no value, and because the callers' ?? does not cache null,
            // the column is read again next time.
            var typedString = row[key].ToString();
            if (string.IsNullOrEmpty(typedString))
            {
                return null;
            }

            try
            {
                // The text is converted to bytes for DataType and wrapped in a ChannelLabelValue.
                // Any exception from the conversion or construction drops to a TextVariableValue
                // that keeps the raw string, so a value that cannot be parsed for the type still
                // displays.
                var bytes = IecTypeTable.ToBytes(typedString, this.DataType, this.useAbsolutNoRodePosition);
                return new ChannelLabelValue(this.DataType, this.useAbsolutNoRodePosition, bytes, 0, 0, null);
            }
            catch
            {
                return new TextVariableValue(typedString, this.DataType, this.useAbsolutNoRodePosition, null, 0, 0, null);
            }
        }
    }
}
