/*
 * Offers three SQS type choices and stores the chosen one in the context's SqsType field. The
 * constructor builds the option list and fixed default once, and the overridden properties expose
 * them. The int passed to SetIntValue is checked against SqsTypeValue before it is cast.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class SqsTypeSetting : IntegerParameterBase
	{
		/// <summary>
		/// Holds the selected option:
	    /// SQS type
	    /// </summary>
		private readonly ChoiceOptionBase selectedOption;

		/// <summary>
        /// Collects all property options that this class provides
        /// </summary>
		private readonly IList<ChoiceOptionBase> optionList;

		public SqsTypeSetting()
			: base(ParameterId2.ConfigurationParameterSfSqsType, SafetyGroupNames.SqsGroup)
		{
			IList<ChoiceOptionBase> list = new List<ChoiceOptionBase>();
			// Each option's integer is the numeric value of an SqsTypeValue member, matching what
			// GetIntValue returns.
			list.Add(new ChoiceOption(SafetyOptionValues.SqsTypeSto, Convert.ToInt32(SqsTypeValue.SqsSto)));
			list.Add(new ChoiceOption(SafetyOptionValues.SqsTypeSs1, Convert.ToInt32(SqsTypeValue.SqsSs1)));
			list.Add(new ChoiceOption(SafetyOptionValues.SqsTypeSs2, Convert.ToInt32(SqsTypeValue.SqsSs2)));
			// The first entry, the STO type, is the fixed default.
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
			// Validation comes first, because casting an int to SqsTypeValue accepts values that
			// name no member.
			ValidateEnumValue(value, typeof(SqsTypeValue));
			context.SqsType = (SqsTypeValue)value;
		}

		protected override int GetIntValue(ActivityContext context)
		{
			return Convert.ToInt32(context.SqsType);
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
