/*
 * Extends ValueVariable so that a numeric formatter string picks a special rendering of the raw
 * value. Codes 1 to 4 split the value into two parts. The parts go into a CompositeVariable, which
 * is formatted with a formatter looked up for a fixed reference. Codes 5 and 6 give fixed-width
 * binary text, and every other formatter falls back to the base formatting.
 */
using System;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    public class StatusVariableValue : ValueVariable
    {
        /// <summary>
        /// May be null; in that case codes 1 to 4 return the plain base formatted value instead of
        /// the composite rendering.
        /// </summary>
        protected readonly IExtendedVariableValueFormatterService ValueFormatterService;
        protected readonly IReferenceFactory ReferenceFactory;

        public StatusVariableValue(ushort pDataType, IReferenceFactory referenceFactory,
            IExtendedVariableValueFormatterService variableValueFormatterService = null, byte[] data = null,
            int offset = 0, bool dependent = true, int size = 0,
            string formatter = null) : base(
            pDataType, dependent, data, offset, size, formatter)
        {
            ValueFormatterService = variableValueFormatterService;
            ReferenceFactory = referenceFactory;
        }

        /// <summary>
        /// A formatter that doesn't parse as a ushort, or parses to 10 or more, goes to the base
        /// class unchanged. Codes 0 to 9 go to GetDataValue, where 0 and 7 to 9 match no case and
        /// return the base value formatted without any formatter.
        /// </summary>
        public override string GetFormattedValue(string formatter = null)
        {
            ushort bitField;
            if (!ushort.TryParse(formatter, out bitField))
                return base.GetFormattedValue(formatter);
            if (bitField >= 10)
                return base.GetFormattedValue(formatter);
            return GetDataValue((byte) bitField);
        }

        private string GetDataValue(byte type)
        {
            // Default result, kept for every code that the switch doesn't replace and for codes 1
            // to 4 when no formatter service is set.
            var formatted = base.GetFormattedValue();
            IReference dateRef = null;
            ushort dateDataType = 0;
            switch (type)
            {
                case 1:
                    dateRef = ReferenceFactory.CreateHmiMtrReference(171, 441, 9);
                    dateDataType = 1012;
                    break;
                case 2:
                    dateRef = ReferenceFactory.CreateHmiMtrReference(171, 441, 10);
                    dateDataType = 1007;
                    break;
                case 3:
                    dateRef = ReferenceFactory.CreateHmiMtrReference(171, 441, 11);
                    dateDataType = 1006;
                    break;
                case 4:
                    dateRef = ReferenceFactory.CreateHmiMtrReference(171, 441, 12);
                    dateDataType = 1005;
                    break;
                case 5:
                    // Binary text of the raw value, padded and then cut to its last 8 digits. For
                    // example, 5 gives 00000101, and 300 (100101100) gives 00101100.
                    formatted = Convert.ToString(Convert.ToInt64(UnformattedValue), 2).ToUpper();
                    formatted = formatted.PadLeft(8, '0');
                    formatted = formatted.Substring(formatted.Length - 8, 8);
                    break;
                case 6:
                    // Same as code 5 but 16 digits wide, so 5 gives 0000000000000101.
                    formatted = Convert.ToString(Convert.ToInt64(UnformattedValue), 2).ToUpper();
                    formatted = formatted.PadLeft(16, '0');
                    formatted = formatted.Substring(formatted.Length - 16, 16);
                    break;
            }

            if (ValueFormatterService == null || dateRef == null)
                return formatted;
            var dateFormatter = ((IVariableValueFormatterService) ValueFormatterService).GetFormatter(dateRef, 0);
            // The raw value is split into hundreds and remainder plus one. For example, 1234 puts
            // 12 in element 0 and 35 in element 1 of the composite.
            var dtUnformattedValue = Convert.ToUInt32(UnformattedValue);
            var dateTimeVariable = new CompositeVariable(dateDataType, ValueFormatterService,
                ReferenceFactory)
            {
                [0] =
                {
                    UnformattedValue = dtUnformattedValue / 100
                },
                [1] =
                {
                    UnformattedValue = dtUnformattedValue % 100 + 1
                }
            };
            return dateTimeVariable.GetFormattedValue(dateFormatter);
        }

        protected override bool HasTerminator => DataType == 253;
    }
}
