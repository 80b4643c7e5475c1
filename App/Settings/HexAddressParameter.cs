/*
 * Edits the Profisafe destination address as text with the default "0x0001". It converts through
 * HexConverter to and from the DestinationAddressF field of an ActivityContext.
 */
using System.Collections.Generic;

namespace App.Settings
{
    public class HexAddressParameter : StringParameterBase
    {
        public HexAddressParameter(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterFDestinationAddress, null, 6, SafetyGroupNames.Profisafe, ControlType.String, "0x0001", conditions) { }

        protected override void SetStringValue(ActivityContext c, string p)
        {
            // The text is parsed by HexConverter.ParseHex before storage, and GetStringValue
            // formats it back with FormatHex.
            c.DestinationAddressF = HexConverter.ParseHex(p);
        }

        protected override string GetStringValue(ActivityContext c)
        {
            return HexConverter.FormatHex(c.DestinationAddressF);
        }
    }
}
