/*
 * Offers a choice of no ramp, ramp 1 or ramp 2 for SSR and SLS, and stores it in the context's
 * SsrAndSlsRampSelect field. The constructor builds the option list and a fixed default once, and
 * the overridden properties expose them. SetIntValue validates the int against
 * SsrAndSlsRampSelectValue before casting it, and GetIntValue converts the stored value back to
 * int.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class SsrAndSlsRampSelectSetting : IntegerParameterBase
	{
		/// <summary>
	    /// Holds the selected option:
	    /// SSR and SLS ramp select
	    /// </summary>
		private readonly ChoiceOptionBase selectedOption;

		/// <summary>
        /// Collects all property options that this class provides
        /// </summary>
		private readonly IList<ChoiceOptionBase> optionList;

		public SsrAndSlsRampSelectSetting()
			: base(ParameterId2.ConfigurationParameterSfSlsRampSelect, SafetyGroupNames.SlsGroup)
		{
			IList<ChoiceOptionBase> list = new List<ChoiceOptionBase>();
			// Option integers come from SsrAndSlsRampSelectValue members, so they line up with
			// what GetIntValue returns; None is listed first and so becomes the default.
			list.Add(new ChoiceOption(SafetyOptionValues.GlobalNone, Convert.ToInt32(SsrAndSlsRampSelectValue.None)));
			list.Add(new ChoiceOption(SafetyOptionValues.RampRamp1, Convert.ToInt32(SsrAndSlsRampSelectValue.Ramp1)));
			list.Add(new ChoiceOption(SafetyOptionValues.RampRamp2, Convert.ToInt32(SsrAndSlsRampSelectValue.Ramp2)));
			this.selectedOption = list[0];
			this.optionList = list;
		}

		protected override ChoiceOptionBase SelectedOption
		{
			get
			{
				return this.selectedOption;
			}
		}
		
		protected override void SetIntValue(ActivityContext context, int value)
		{
			// The check runs before the cast because a C# enum cast accepts any int, including one
			// that is not a defined ramp value.
			ValidateEnumValue(value, typeof(SsrAndSlsRampSelectValue));
			context.SsrAndSlsRampSelect = (SsrAndSlsRampSelectValue)value;
		}

		protected override int GetIntValue(ActivityContext context)
		{
			return Convert.ToInt32(context.SsrAndSlsRampSelect);
		}

		protected override IList<ChoiceOptionBase> OptionList
		{
			get
			{
				return this.optionList;
			}
		}
	}
}
