/*
 * Edits the FSourceAddress parameter as hex text with the default "0x0001". It stores the parsed
 * value in the DestinationAddressFsil field of an ActivityContext and formats it back on read.
 */
using System.Collections.Generic;

namespace App.Settings
{
    internal class HexStringParameter : StringParameterBase
    {
        public HexStringParameter(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterFSourceAddress, null, 6, SafetyGroupNames.Profisafe, ControlType.String, "0x0001", conditions)
        {
        }
        protected override void SetStringValue(ActivityContext c, string p)
        {
            // The parameter id is FSourceAddress, while the context field written is
            // DestinationAddressFsil.
            c.DestinationAddressFsil = HexConverter.ParseHex(p);
        }

        protected override string GetStringValue(ActivityContext c)
        {
            return HexConverter.FormatHex(c.DestinationAddressFsil);
        }
    }
}
