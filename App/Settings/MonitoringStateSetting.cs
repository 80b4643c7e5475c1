/*
 * Presents the same three MonitoringValue choices as a parameter in the SS1 group, with no
 * conditions, and stores the chosen integer in the context's Ss1Monitoring field. The list and its
 * default are built once in the constructor and exposed through the overridden OptionList and
 * SelectedOption.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class MonitoringStateSetting : IntegerParameterBase
	{
		/// <summary>
		/// Holds the selected option:
	    /// SS1 monitoring mode
	    /// </summary>
		private readonly ChoiceOptionBase selectedOption;

		/// <summary>
        /// Collects all property options that this class provides
        /// </summary>
		private readonly IList<ChoiceOptionBase> optionList;

		public MonitoringStateSetting()
			: base(ParameterId2.ConfigurationParameterSfSs1Monitoring, SafetyGroupNames.Ss1Group)
		{
			// Option values are the integers of MonitoringValue members, so GetIntValue returns
			// numbers that appear in this list.
			IList<ChoiceOptionBase> list = new List<ChoiceOptionBase>();
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTime, Convert.ToInt32(MonitoringValue.Time)));
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeed, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeedRamp, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp)));
			// Time, as the first entry, is the fixed default and cannot change after construction.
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
			// Validation precedes the cast, since an int cast to MonitoringValue is never
			// range-checked by the language.
			ValidateEnumValue(value, typeof(MonitoringValue));
			context.Ss1Monitoring = (MonitoringValue)value;
		}

		protected override int GetIntValue(ActivityContext context)
		{
			return Convert.ToInt32(context.Ss1Monitoring);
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
