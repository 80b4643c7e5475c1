/*
 * Defines one safety function definition and a set of numeric and choice parameters, each mapping
 * a value the user edits onto one field of ActivityContext. The function class builds its two
 * pulse-time parameters once in its constructor and hands those same instances to its variant
 * list, its image position lists and its validation rules. The parameter classes convert between
 * the double or int the base class works with and the unsigned integer, double or boolean field
 * stored in the context, some scaling by 1000 on the way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Safe.Adapter.SafetyFunction;
using Safe.Core;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    /// <summary>
    /// The base call passes the icon file, two flags and function id 10; the four fields below are
    /// filled once in the constructor and only read afterwards.
    /// </summary>
    public class SarSafetyFunction
        : SafetyFunctionDefinition
    {
        #region Private Fields

        private readonly IEnumerable<IPage> images;
        private readonly IEnumerable<ConfigItem> variants;
        private readonly IEnumerable<Encoder> encoders;
        private readonly IEnumerable<ICheck> checks;
        #endregion

        #region Public Constructors

        /// <summary>
        /// The single encoder is wrapped in a one-element list and exposed through
        /// FunctionConditions.
        /// </summary>
        public SarSafetyFunction(Encoder encoder)
            : base("SAR-icon.svg", false, (ParameterKind)10, true)
        {
            // Both pulse-time parameters are created first because the same objects are needed by
            // the variants, the image positions, the images' conditions and the checks.
            var pulseTime = new PulseTimeParameter();
            var secondPulseTime = new SecondPulseTimeParameter();


            var variantList = new List<ConfigItem>();
            // The acknowledge-mode parameter is built inline because nothing else in this
            // constructor refers to it.
            variantList.Add(new AcknowledgeModeParameter((ParameterId2)35, SafetyGroupNames.SarGroup, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"));
            variantList.Add(pulseTime);
            variantList.Add(secondPulseTime);

            var pulseTimePositions = new List<ParameterPosition>();
            pulseTimePositions.Add(new ParameterPosition(pulseTime, 0.11, 0.38));
            var secondPulseTimePositions = new List<ParameterPosition>();
            secondPulseTimePositions.Add(new ParameterPosition(secondPulseTime, 0.11, 0.68));
            // The combined list creates new ParameterPosition objects with the same coordinates as
            // the single lists, so a moved position must be changed in both places.
            var allPositions = new List<ParameterPosition>();
            allPositions.Add(new ParameterPosition(pulseTime, 0.11, 0.38));
            allPositions.Add(new ParameterPosition(secondPulseTime, 0.11, 0.68));

            // The first two images each carry a condition comparing one pulse time with 0 and
            // place only the other parameter; the last image has no condition and places both.
            var imageList = new List<ConditionalImage>();
            imageList.Add(new ConditionalImage("SAR_2.svg", new List<ConditionTerm>() { new ParameterCondition(secondPulseTime, 0) }, pulseTimePositions));
            imageList.Add(new ConditionalImage("SAR_3.svg", new List<ConditionTerm>() { new ParameterCondition(pulseTime, 0) }, secondPulseTimePositions));
            imageList.Add(new ConditionalImage("SAR_1.svg", allPositions));

            images = imageList;

            variants = variantList;

            var encoderList = new List<Encoder>();
            encoderList.Add(encoder);
            encoders = encoderList;

            // CreateChecks uses only its arguments, not the fields, so its place in the
            // constructor does not matter.
            checks = CreateChecks(pulseTime, secondPulseTime);
        }
        #endregion

        #region Public Properties

        public override IEnumerable<IPage> FunctionImages { get { return images; } }
        #endregion

        #region Public Properties

        public override IEnumerable<ConfigItem> FunctionVariants => variants;

        /// <summary>
        /// Null is returned rather than an empty sequence, so callers must handle null here.
        /// </summary>
        public override IEnumerable<IBinding> FunctionDependencies { get { return null; } }

        public override IEnumerable<Encoder> FunctionConditions => encoders;

        public override IEnumerable<ICheck> FunctionSettings => checks;
        #endregion

        /// <summary>
        /// Each rule is an expression string whose placeholders are filled by string.Format; an
        /// enum value formatted this way prints its defined name, or its number when none is
        /// defined. Ids 84 and 85 are the ids the two pulse-time parameters pass to their base, so
        /// changing either id means changing these strings too.
        /// </summary>
        private IEnumerable<ICheck> CreateChecks(PulseTimeParameter pulseTime, SecondPulseTimeParameter secondPulseTime)
        {

            var pulseTimeReference = new SafetyParameterReference(pulseTime);
            var secondPulseTimeReference = new SafetyParameterReference(secondPulseTime);

            var checkList = new List<ICheck>();
            // The expression is true when both pulse times are 0; it is the only rule that
            // receives operands, one reference to each pulse-time parameter.
            checkList.Add(new ValidationRule(string.Format("getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0", (ParameterId2)84, (ParameterId2)85), PlausibilityMessageKeys.SrsSf00605, new IOperand[] { pulseTimeReference, secondPulseTimeReference }));
            // Convert.ToInt32 turns NoEncoder into its integer value, so the expression compares
            // parameter 25 with a plain number.
            checkList.Add(new ValidationRule(string.Format("getParameterValue('{0}') == {1}", (ParameterId2)25, Convert.ToInt32(Safe.Core.Container.SupportedEncoderSelect.NoEncoder)), PlausibilityMessageKeys.ReqEncoder, new IOperand[0]));
            // Placeholder {5} appears four times and is filled with the integer value of Sar, so
            // each of the four inputs 116 to 119 is compared with that same value.
            checkList.Add(new ValidationRule(string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})", (ParameterKind)14, (ParameterId2)116, (ParameterId2)117, (ParameterId2)118, (ParameterId2)119, Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Sar)), PlausibilityMessageKeys.SrsSf00607, new IOperand[0]));

            return checkList;
        }

    }

    public class PulseTimeParameter
    : DoubleParameter
    {

        public PulseTimeParameter()
        : base((ParameterId2)84, 0, 65535, 0, SafetyGroupNames.SarGroup, new LocalisedName(UnitNames.UnitRpmS), null)
        {
        }
        #region Protected Methods

        /// <summary>
        /// Convert.ToUInt32 rounds to the nearest integer, with halves going to the even one: 2.5
        /// becomes 2 and 3.5 becomes 4. A value below -0.5 or above the uint range throws
        /// OverflowException.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SarPulseTime = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SarPulseTime;
        #endregion
    }


    public class SecondPulseTimeParameter
    : DoubleParameter
    {
        public SecondPulseTimeParameter()
        : base((ParameterId2)85, 0, 65535, 0, SafetyGroupNames.SarGroup, new LocalisedName(UnitNames.UnitRpmS), null)
        {

        }


        #region Protected Methods

        /// <summary>
        /// Uses the same rounding and overflow behaviour as PulseTimeParameter, but writes the
        /// second pulse-time field.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SarSecondPulseTime = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SarSecondPulseTime;
        #endregion
    }


    public class AcknowledgeModeParameter2
        : IntegerParameterBase
    {
        #region Private Fields

        private readonly ChoiceOptionBase selectedOption;
        private readonly IList<ChoiceOptionBase> options;

        #endregion Private Fields

        /// <summary>
        /// Offers two choices, Off stored as 0 and On stored as 1, and the first one, Off, is the
        /// selected default.
        /// </summary>
        public AcknowledgeModeParameter2(IEnumerable<ICondition> conditions = null)
            : base((ParameterId2)97, SafetyGroupNames.SbcGroup, conditions)
        {
            var optionList = new List<ChoiceOptionBase>();

            optionList.Add(new ChoiceOption(SafetyOptionValues.OrderSbcBeforeSto, Convert.ToInt32(SwitchState.Off), null));
            optionList.Add(new ChoiceOption(SafetyOptionValues.OrderSbcAfterSto, Convert.ToInt32(SwitchState.On), null));

            selectedOption = optionList[0];
            options = optionList;

        }

        protected override ChoiceOptionBase SelectedOption => selectedOption;

        /// <summary>
        /// Convert.ToBoolean makes any nonzero value true, so 2 is stored as true and read back as
        /// 1.
        /// </summary>
        protected override void SetIntValue(ActivityContext context, int value) => context.SbcAfterSto = Convert.ToBoolean(value);

        protected override int GetIntValue(ActivityContext context) => Convert.ToInt32(context.SbcAfterSto);

        protected override IList<ChoiceOptionBase> OptionList => options;
    }

    public class TimeoutSecondsParameter
    : DoubleParameter
    {
        #region Public Constructors

        public TimeoutSecondsParameter(IEnumerable<ICondition> conditions = null)
        : base((ParameterId2)98, 0, 99.9, 0, SafetyGroupNames.SbcGroup, new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The context holds milliseconds: 1.5 seconds is stored as 1500, and 99.9 as 99900.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SbcTimeout = Convert.ToUInt32(value * 1000);

        protected override double ReadDouble(ActivityContext context)
        {
            // Copying to a double before dividing avoids integer division, so 1500 reads back as
            // 1.5 rather than 1.
            double timeout = context.SbcTimeout;
            return timeout / 1000;
        }
        #endregion
    }

    public class ScanCycleParameter
    : DoubleParameter
    {
        public ScanCycleParameter()
        : base((ParameterId2)95, 0, 65535, 0, SafetyGroupNames.SdiGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {

        }


        #region Protected Methods

        /// <summary>
        /// Stored as a rounded unsigned integer, like the pulse times.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SdiScanCycle = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SdiScanCycle;
        #endregion
    }

    public class ScaleFactorParameter
    : DoubleParameter
    {

        public ScaleFactorParameter()
        : base((ParameterId2)96, 0.01, 100, 0.2, SafetyGroupNames.SdiGroup, new LocalisedName(UnitNames.UnitRevolution), null)
        {
        }



        #region Protected Methods

        /// <summary>
        /// Stored as a double with no conversion, so fractional values such as the 0.2 passed to
        /// the base survive the round trip unchanged.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SdiScaleFactor = value;

        protected override double ReadDouble(ActivityContext context) => context.SdiScaleFactor;

        #endregion
    }

    public class ResponseTimeParameter
    : DoubleParameter
    {



        public ResponseTimeParameter()
        : base((ParameterId2)94, 0d, 3000d, 0, SafetyGroupNames.SdiGroup, new LocalisedName(UnitNames.UnitSecond), null)
        {
        }




        #region Protected Methods

        /// <summary>
        /// Seconds are scaled to milliseconds: 3000 becomes 3000000, which still fits in a uint.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SdiResponseTime = Convert.ToUInt32(value * 1000);

        /// <summary>
        /// Dividing by 1000d keeps the fraction, so 2500 reads back as 2.5.
        /// </summary>
        protected override double ReadDouble(ActivityContext context) => context.SdiResponseTime / 1000d;
        #endregion
    }

    public class CompactCountParameter
    : DoubleParameter
    {

        public CompactCountParameter()
        : base((ParameterId2)93, 0, 65535, 0, SafetyGroupNames.SdiGroup, new LocalisedName(UnitNames.UnitMillisecond), null)
        {
        }
        #region Protected Methods

        /// <summary>
        /// Convert.ToUInt16 accepts up to 65535, the largest number passed to the base; anything
        /// larger throws OverflowException.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SdiCompactCount = Convert.ToUInt16(value);

        protected override double ReadDouble(ActivityContext context) => context.SdiCompactCount;

        #endregion
    }

    public class MonitorIndexParameter
    : DoubleParameter
    {

        public MonitorIndexParameter()
        : base((ParameterId2)81, 0, 65535, 0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }


        #region Protected Methods

        /// <summary>
        /// The three monitor parameters differ only in id and target field; each rounds to a uint
        /// on write.
        /// </summary>
        protected override void WriteDouble(ActivityContext context, double value) => context.SlsMonitorIndex = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SlsMonitorIndex;
        #endregion
    }

    public class MonitorCountParameter
    : DoubleParameter
    {
        public MonitorCountParameter()
        : base((ParameterId2)82, 0, 65535, 0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }


        #region Protected Methods

        protected override void WriteDouble(ActivityContext context, double value) => context.SlsMonitorCount = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SlsMonitorCount;
        #endregion
    }

    public class MonitorLimitParameter
    : DoubleParameter
    {

        public MonitorLimitParameter()
        : base((ParameterId2)83, 0, 65535, 0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }



        #region Protected Methods

        protected override void WriteDouble(ActivityContext context, double value) => context.SlsMonitorLimit = Convert.ToUInt32(value);

        protected override double ReadDouble(ActivityContext context) => context.SlsMonitorLimit;
        #endregion
    }
}
