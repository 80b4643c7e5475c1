/*
 * Builds the fieldbus safety function definition with five configuration items and two validation
 * rules. The fieldbus type setting comes first. The other four items share one condition list,
 * which ties them to that setting holding the Profisafe1Port value. The rules check the format of
 * the two hex-address parameters. Images, dependencies and conditions are returned as null.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
	public class FieldbusModule : SafetyFunctionDefinition
	{
	    #region 01 - SafetyFunctionClass

        /// <summary>
        /// Both {0} placeholders receive the same parameter id. The resulting expression is true
        /// when the parameter value is not a number or when its second character's code differs
        /// from the given one.
        /// </summary>
        private const string HexFormatExpression = "isNaN(getParameterValue('{0}')) || (getParameterValue('{0}').charCodeAt(1) != 120)";

        private readonly IEnumerable<IPage> _images;
        private readonly IEnumerable<ConfigItem> _variants;
        private readonly IEnumerable<IBinding> _dependencies;
        private readonly IEnumerable<ICheck> _settings;

	    public FieldbusModule() : base("fieldbus-icon.svg", false, ParameterKind.FieldBus, false)
	    {
			_images = null;
			_dependencies = null;

			// This one list instance is passed to all four dependent parameters. A condition added
			// here after they are built would therefore still reach each of them.
			var conditions = new List<ICondition>();
			var variants = new List<ConfigItem>();

            var fieldbusType = new FieldbusTypeSetting();
            // The condition references the fieldbusType instance created just above, and the
            // integer of FieldbusTypeEnum.Profisafe1Port is its expected value.
            conditions.Add(new SafetyFunctionCondition(fieldbusType, Convert.ToInt32(FieldbusTypeEnum.Profisafe1Port)));
            variants.Add(fieldbusType);

	        var destinationAddress = new HexAddressParameter(conditions);
            var destinationAddressSil = new HexStringParameter(conditions);
            variants.Add(destinationAddress);
	        variants.Add(destinationAddressSil);
            variants.Add(new UnsignedWordParameter(conditions));
            variants.Add(new SafetyTelegramSetting(conditions));

            _variants = variants;
            // The rules must be built from the same parameter instances that were added to the
            // variants, so that each reference points at the configured item.
            _settings = CreateHexFormatRules(destinationAddress, destinationAddressSil);
        }

	    public override IEnumerable<IPage> FunctionImages
	    {
	        get { return _images; }
	    }

	    public override IEnumerable<ConfigItem> FunctionVariants
        {
            get { return _variants; }
		}

	    public override IEnumerable<IBinding> FunctionDependencies
	    {
	        get { return _dependencies; }
	    }

	    /// <summary>
	    /// Always null, so no encoder conditions are attached to this function.
	    /// </summary>
	    public override IEnumerable<Encoder> FunctionConditions
	    {
	        get { return null; }
	    }

	    public override IEnumerable<ICheck> FunctionSettings
	    {
	        get { return _settings; }
	    }
        #endregion

        /// <summary>
        /// Creates one rule per address parameter. Each rule formats the expression with that
        /// parameter's own id: FDestinationAddress for HexAddressParameter and FSourceAddress for
        /// HexStringParameter. Both rules share the HexFormatRequired message key.
        /// </summary>
        private IEnumerable<ICheck> CreateHexFormatRules(
	        HexAddressParameter destinationAddress, HexStringParameter destinationAddressSil)
	    {
	        var rules = new List<ICheck>();

	        var destinationAddressReference = new SafetyParameterReference(destinationAddress);
	        var destinationAddressSilReference = new SafetyParameterReference(destinationAddressSil);

	        var destinationAddressRule = new ValidationRule(
	            string.Format(HexFormatExpression, ParameterId2.ConfigurationParameterFDestinationAddress),
	            PlausibilityMessageKeys.HexFormatRequired,
	            new IOperand[] { destinationAddressReference });

	        var destinationAddressSilRule = new ValidationRule(
	            string.Format(HexFormatExpression, ParameterId2.ConfigurationParameterFSourceAddress),
	            PlausibilityMessageKeys.HexFormatRequired,
	            new IOperand[] { destinationAddressSilReference });

	        rules.Add(destinationAddressRule);
	        rules.Add(destinationAddressSilRule);
	        return rules;
	    }
    }
}
