/*
 * Offers three monitoring choices and stores the chosen integer in the context's
 * CommandedStoMonitoring field. The constructor builds the option list once and exposes it,
 * together with a fixed default, through the overridden OptionList and SelectedOption. SetIntValue
 * and GetIntValue translate between int and MonitoringValue on the context.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class MonitoringModeSetting : IntegerParameterBase
	{
		/// <summary>
		/// Holds the selected option:
	    /// SQS monitoring mode
	    /// </summary>
		private readonly ChoiceOptionBase selectedOption;

		/// <summary>
        /// Collects all property options that this class provides
        /// </summary>
		private readonly IList<ChoiceOptionBase> optionList;

		public MonitoringModeSetting(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSqsMonitoring, SafetyGroupNames.SqsGroup, conditions)
		{
			// Each option pairs a SafetyOptionValues entry with the integer of a MonitoringValue
			// member, so option values match what GetIntValue returns.
			IList<ChoiceOptionBase> list = new List<ChoiceOptionBase>();
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTime, Convert.ToInt32(MonitoringValue.Time)));
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeed, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
			list.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeedRamp, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp)));
			// The first option, Time, becomes the selected option; the field is readonly and never
			// reassigned in this class.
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
			// ValidateEnumValue runs before the cast because a C# cast to an enum accepts any int,
			// even one that names no MonitoringValue member.
			ValidateEnumValue(value, typeof(MonitoringValue));
			context.CommandedStoMonitoring = (MonitoringValue)value;
		}

		protected override int GetIntValue(ActivityContext context)
		{
			return Convert.ToInt32(context.CommandedStoMonitoring);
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
