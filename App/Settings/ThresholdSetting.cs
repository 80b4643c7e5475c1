using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
	#region Ownerships

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>20</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class ThresholdSetting : DoubleParameter
	{
	    #region Constructor

		/// <summary>
		/// The minimum and the default are both 20 ms, so a new value starts at the lowest allowed
		/// time. The caller supplies the validation conditions.
		/// </summary>
		public ThresholdSetting(IEnumerable<ICondition> validationParameters):
			base(ParameterId2.ConfigurationParameterSfSs1Td1, 20, 65535, 20, SafetyGroupNames.Ss1Group, new LocalisedName(UnitNames.UnitMillisecond), validationParameters)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// Convert.ToUInt16 rounds the double half to even, so 20.5 becomes 20 and 21.5 becomes
			// 22. It throws an OverflowException outside 0 to 65535, which matches the declared
			// range exactly. A value that passes the range check therefore always converts.
			container.ce48e120d81c96eb145bed51c12e7dab0 = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.ce48e120d81c96eb145bed51c12e7dab0;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>0</c> to <c>65535</c> (inclusive).
	/// </summary>
	internal class OffsetSetting : DoubleParameter
	{
	    #region Constructor

		public OffsetSetting(IEnumerable<ICondition> validationParameters):
			base(ParameterId2.ConfigurationParameterSfSs1Td2, 0, 65535, 0, SafetyGroupNames.Ss1Group, new LocalisedName(UnitNames.UnitMillisecond), validationParameters)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The range is 0 to 65535, the full UInt16 span. Zero is allowed and is the default
			// here. Fractional input is rounded half to even.
			container.c5b58fd9c8f063f6f132f2595cb6c8b06 = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c5b58fd9c8f063f6f132f2595cb6c8b06;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines the selection of the monitoring mode.
	/// </summary>
	public class MonitoringSelector : IntegerParameterBase
	{
		private readonly ChoiceOptionBase selectedOption;
        private readonly IList<ChoiceOptionBase> optionList;

        #region Constructor

        /// <summary>
        /// No validation conditions are passed to the base class, so the mode can be chosen
        /// independently of the other settings.
        /// </summary>
        public MonitoringSelector():
			base(ParameterId2.ConfigurationParameterSfSs2Monitoring, SafetyGroupNames.Ss2Group, null)
		{
            IList<ChoiceOptionBase> allowableValues1 = new List<ChoiceOptionBase>();
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.MonitoringTime, Convert.ToInt32(MonitoringValue.Time), null));
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeed, Convert.ToInt32(MonitoringValue.TimeZeroSpeed), null));
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.MonitoringTimeZeroSpeedRamp, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp), null));
            // The first option, the plain monitoring time, is the selected option for every
            // instance. It is fixed at construction because the field is read-only.
            selectedOption = allowableValues1[0];
            this.optionList = allowableValues1;
		}

		#endregion // Constructor

		#region Protected methods

	    protected override ChoiceOptionBase SelectedOption
	    {
	        get { return this.selectedOption; }
	    }

	    protected override void SetIntValue(ActivityContext container, Int32 value)
        {
            // Casting an int to an enum never fails in C#, even for undefined numbers. The value
            // is therefore checked against MonitoringValue first, so the container never receives
            // an undefined mode.
            ValidateEnumValue(value, typeof(MonitoringValue));
            container.c102bd3a0377d3cafa9865c90311226e2 = (MonitoringValue)value;
		}

		protected override Int32 GetIntValue(ActivityContext container)
        {
            // The stored enum is returned as its underlying number, and that number matches the
            // integers given to the choice options.
            return Convert.ToInt32(container.c102bd3a0377d3cafa9865c90311226e2);
		}

	    protected override IList<ChoiceOptionBase> OptionList
	    {
	        get { return this.optionList; }
	    }

	    #endregion // Protected methods
	}

	#endregion

	#region Ownerships

	/// <summary>
	/// This class defines a variable parameter in seconds with a value range from <c>0.0</c> to <c>3000.0</c> (inclusive).
	/// </summary>
	public class DelaySetting : DoubleParameter
	{
	    #region Constructor

        /// <summary>
        /// This setting has no validation conditions. The default 0.3 s is written as 300 ms.
        /// </summary>
        public DelaySetting() : 
            base(ParameterId2.ConfigurationParameterSfSs2T1, 0, 3000, 0.3, SafetyGroupNames.Ss2Group, new LocalisedName(UnitNames.UnitSecond), null)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> in milliseconds into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The seconds value is stored as whole milliseconds, so multiplying by 1000 comes
			// before the conversion. For example, the default 0.3 s is written as 300 and the
			// maximum 3000 s as 3,000,000. That maximum would not fit a 16-bit field, which is why
			// this conversion targets UInt32. Convert.ToUInt32 rounds to the nearest whole number,
			// with ties going to the even number. It throws an OverflowException for negative
			// results.
			container.cb0592ec09b51a098c32085d5b191f2e9 = Convert.ToUInt32(value * 1000);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> in seconds as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			// Dividing by 1000d (a double) keeps the fractional part, so 300 reads back as 0.3. An
			// integer divisor would truncate 300 to 0. Any precision finer than a millisecond is
			// lost on the write and cannot be recovered here.
			return container.cb0592ec09b51a098c32085d5b191f2e9 / 1000d;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>20</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class LimitSetting : DoubleParameter
	{
	    #region Constructor

		public LimitSetting(IEnumerable<ICondition> validationParameters):
			base(ParameterId2.ConfigurationParameterSfSs2Td1, 20, 65535, 20, SafetyGroupNames.Ss2Group, new LocalisedName(UnitNames.UnitMillisecond), validationParameters)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			container.c7dd5b7dce1ff83be6ce67a1d1758d144 = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c7dd5b7dce1ff83be6ce67a1d1758d144;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>0</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class BiasSetting : DoubleParameter
	{
	    #region Constructor

		public BiasSetting(IEnumerable<ICondition> validationParameters):
			base(ParameterId2.ConfigurationParameterSfSs2Td2, 0, 65535, 0, SafetyGroupNames.Ss2Group, new LocalisedName(UnitNames.UnitMillisecond), validationParameters)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			container.c2c377346f05eed5f4fb092b8c7f37ec1 = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c2c377346f05eed5f4fb092b8c7f37ec1;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in revolutions per minute with a value range from <c>0</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class IntervalSetting : DoubleParameter
	{
	    #region Constructor

        public IntervalSetting() : 
            base(ParameterId2.ConfigurationParameterSfSsrMaxLimit, 0, 65535, 0, SafetyGroupNames.SsrGroup, new LocalisedName(UnitNames.UnitRpm), null)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The range is declared up to 65535, but the write goes to a 32-bit field. The
			// conversion still rounds half to even and throws for negative values.
			container.c7737aa6d04655473a7415ee9ebe5f375 = Convert.ToUInt32(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c7737aa6d04655473a7415ee9ebe5f375;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in revolutions per minute with a value range from <c>0</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class PeriodSetting : DoubleParameter
	{
	    #region Constructor

        public PeriodSetting() : 
            base(ParameterId2.ConfigurationParameterSfSsrMinLimit, 0, 65535, 0, SafetyGroupNames.SsrGroup, new LocalisedName(UnitNames.UnitRpm), null)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The write uses the same 32-bit conversion as the other revolutions-per-minute
			// setting. Fractional rpm values are rounded, so 100.5 becomes 100.
			container.c6eef8ba48c915cc40ce58d1893009775 = Convert.ToUInt32(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c6eef8ba48c915cc40ce58d1893009775;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines the selection of the ramp. Each ramp requires its own set of dependent parameters.
	/// </summary>
	public class RampSelector : IntegerParameterBase
	{
		private readonly ChoiceOptionBase selectedOption;
        private readonly IList<ChoiceOptionBase> optionList;

        #region Constructor

        public RampSelector():
			base(ParameterId2.ConfigurationParameterSfSsrRampSelect, SafetyGroupNames.SsrGroup, null)
		{
            IList<ChoiceOptionBase> allowableValues1 = new List<ChoiceOptionBase>();
            List<ICondition> currValidationPara0 = new List<ICondition>();
			// These conditions belong to the first ramp only. Each one refers to a safety-function
			// parameter (41 through 45) and pairs it with 0. Selecting the first ramp thus depends
			// on those five settings.
			SafetyFunctionCondition currValidationPar0 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp1Speed), 0);
			SafetyFunctionCondition currValidationPar1 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp1DecTimeMin), 0);
			SafetyFunctionCondition currValidationPar2 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp1DecTimeMax), 0);
			SafetyFunctionCondition currValidationPar3 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp1AccTimeMax), 0);
			SafetyFunctionCondition currValidationPar4 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp1AccTimeMin), 0);
            currValidationPara0.Add(currValidationPar0);
            currValidationPara0.Add(currValidationPar1);
            currValidationPara0.Add(currValidationPar2);
            currValidationPara0.Add(currValidationPar3);
            currValidationPara0.Add(currValidationPar4);
			// The "none" option carries no conditions, so it is available whatever the other
			// settings are. It is also at index 0, which makes it the selected option below.
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.GlobalNone, Convert.ToInt32(SsrAndSlsRampSelectValue.None), null));
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.RampRamp1, Convert.ToInt32(SsrAndSlsRampSelectValue.Ramp1), currValidationPara0));
            List<ICondition> currValidationPara1 = new List<ICondition>();
			// The second ramp depends on its own set of five safety-function parameters (46
			// through 50), which do not overlap with the first ramp's set. Changing one ramp's
			// dependencies leaves the other unaffected.
			SafetyFunctionCondition currValidationPar5 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp2Speed), 0);
			SafetyFunctionCondition currValidationPar6 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp2DecTimeMin), 0);
			SafetyFunctionCondition currValidationPar7 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp2DecTimeMax), 0);
			SafetyFunctionCondition currValidationPar8 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp2AccTimeMax), 0);
			SafetyFunctionCondition currValidationPar9 = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.ConfigurationParameterSfRamp2AccTimeMin), 0);
            currValidationPara1.Add(currValidationPar5);
            currValidationPara1.Add(currValidationPar6);
            currValidationPara1.Add(currValidationPar7);
            currValidationPara1.Add(currValidationPar8);
            currValidationPara1.Add(currValidationPar9);
			allowableValues1.Add(new ChoiceOption(SafetyOptionValues.RampRamp2, Convert.ToInt32(SsrAndSlsRampSelectValue.Ramp2), currValidationPara1));
            // Index 0 is the "none" choice, so a new selector starts with no ramp chosen.
            selectedOption = allowableValues1[0];
            this.optionList = allowableValues1;
		}

		#endregion // Constructor

		#region Protected methods

		protected override ChoiceOptionBase SelectedOption
	    {
	        get { return this.selectedOption; }
	    }

	    protected override void SetIntValue(ActivityContext container, Int32 value)
        {
            // The check runs before the cast so that only defined ramp selections reach the
            // container. Casting alone would accept any int.
            ValidateEnumValue(value, typeof(SsrAndSlsRampSelectValue));
            container.cdf42b056fe524dab04e0eea314039da0 = (SsrAndSlsRampSelectValue)value;
		}

		protected override Int32 GetIntValue(ActivityContext container)
        {
            // Returns the enum as its underlying number, which is the same integer used when the
            // options were built.
            return Convert.ToInt32(container.cdf42b056fe524dab04e0eea314039da0);
		}

	    protected override IList<ChoiceOptionBase> OptionList
	    {
	        get { return this.optionList; }
	    }

	    #endregion // Protected methods
	}

	#endregion

	#region Ownerships

	/// <summary>
	/// This class defines a variable parameter in seconds with a value range from <c>0.0</c> to <c>3000.0</c> (inclusive).
	/// </summary>
	public class TimeSetting : DoubleParameter
	{
	    #region Constructor

        public TimeSetting() : 
            base(ParameterId2.ConfigurationParameterSfSsrT1, 0, 3000, 10, SafetyGroupNames.SsrGroup, new LocalisedName(UnitNames.UnitSecond), null)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> in milliseconds into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The rule is the same as for the other seconds setting: the value is stored as
			// milliseconds. The default 10 s is written as 10,000, and 3000 s as 3,000,000, which
			// fits in UInt32. Fractions of a millisecond are rounded half to even, so 0.0005 s
			// becomes 0 and 0.0015 s becomes 2.
			container.c1d9e83f993c042182de411444d71a4bf = Convert.ToUInt32(value * 1000);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> in seconds as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			// The double divisor keeps fractions, so a stored 10,000 reads back as 10.0 seconds.
			return container.c1d9e83f993c042182de411444d71a4bf / 1000d;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>20</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class GainSetting : DoubleParameter
	{
	    #region Constructor

		/// <summary>
		/// The conditions are optional and default to null, so callers can omit them.
		/// </summary>
		public GainSetting(IEnumerable<ICondition> validationParameters = null):
			base(ParameterId2.ConfigurationParameterSfSsrTd1, 20, 65535, 1000, SafetyGroupNames.SsrGroup, new LocalisedName(UnitNames.UnitMillisecond), validationParameters)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The default is 1000, which lies inside the range of 20 to 65535. The UInt16
			// conversion throws only outside 0 to 65535, so a value below 20 is blocked only by
			// the range check in the base class.
			container.ce732483e33918aaee2bb70b878ea1fe0 = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.ce732483e33918aaee2bb70b878ea1fe0;
		}

		#endregion // Protected methods
	}

	/// <summary>
	/// This class defines a variable parameter in milliseconds with a value range from <c>0</c> to <c>65535</c> (inclusive).
	/// </summary>
	public class LevelSetting : DoubleParameter
	{
	    #region Constructor

        public LevelSetting() : 
            base(ParameterId2.ConfigurationParameterSfSsrTd2, 0, 65535, 20, SafetyGroupNames.SsrGroup, new LocalisedName(UnitNames.UnitMillisecond), null)
		{
		}

		#endregion // Constructor

		#region Protected methods

		/// <summary>
		/// Writes the given <paramref name="value"/> into the given <paramref name="container"/>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		/// <param name="value">Value to set</param>
		protected override void WriteDouble(ActivityContext container, double value)
		{
			// The default is 20 even though the lower bound is 0. Any value from 0 to 65535
			// converts without overflow.
			container.c1ace8af50c1b894ff7492ba31da129ff = Convert.ToUInt16(value);
		}

		/// <summary>
		/// Returns the value from the <paramref name="container"/> as <c>double</c>
		/// </summary>
		/// <param name="container">Container. Must not be null.</param>
		protected override double ReadDouble(ActivityContext container)
		{
			return container.c1ace8af50c1b894ff7492ba31da129ff;
		}

		#endregion // Protected methods
	}

	#endregion

}
