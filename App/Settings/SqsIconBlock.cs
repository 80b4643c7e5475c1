/*
 * Builds the SQS safety-function definition. The constructor creates one set of setting objects
 * and ties each to condition lists keyed on values of the passed sqsType setting. It exposes them
 * through the overridden properties as variants, conditional images, one dependency and validation
 * checks. The same setting instances are reused in every one of these, so a variant, an image
 * position and a check all point at one object per setting. CreateChecks runs last and turns those
 * instances into parameter references and expression-based rules. This class does not modify any
 * of the collections after construction.
 */
using System;
using System.Collections.Generic;
using SqsTypeValue = Safe.Core.Container.SqsTypeValue;
using MonitoringValue = Safe.Core.Container.MonitoringValue;
using SupportedEncoderSelect = Safe.Core.Container.SupportedEncoderSelect;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
	
	public class SqsIconBlock : SafetyFunctionDefinition
	{
		/// <summary>
		/// Each field is assigned once in the constructor from a List of a more specific element
		/// type. The assignment relies on IEnumerable covariance, so those element types must be
		/// reference types implementing these interfaces.
		/// </summary>
		private readonly IEnumerable<IPage> _images;
		private readonly IEnumerable<ConfigItem> _variants;
		private readonly IEnumerable<IBinding> _dependencies;
		private readonly IEnumerable<ICheck> _settings;
		public SqsIconBlock( SqsTypeSetting sqsType ) : base( "SQS-icon.svg" , false , ParameterKind.Sqs , false )
		{
			// The lists are kept per setting group even though several end up with the same
			// content. rampConditions is passed as the same list object to four constructors.
			List<ICondition> monitoringConditions = new List<ICondition>();
			List<ICondition> rampConditions = new List<ICondition>();
			List<ICondition> thresholdConditions = new List<ICondition>();
			List<ICondition> gainConditions = new List<ICondition>();
			// Only the STO and SS1 values of sqsType appear in the settings' condition lists. SS2
			// is used only in the images, the dependency and the encoder rule.
			SafetyFunctionCondition stoCondition = new SafetyFunctionCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSto ) );

			SafetyFunctionCondition ss1Condition = new SafetyFunctionCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs1 ) );
			monitoringConditions.Add( stoCondition );
			MonitoringModeSetting monitoringMode = new MonitoringModeSetting( monitoringConditions );

			thresholdConditions.Add( stoCondition );
			rampConditions.Add ( stoCondition );
			gainConditions.Add( stoCondition );
			// Gain is the only setting whose list holds both the STO and the SS1 condition. Every
			// other setting built here gets only the STO condition.
			gainConditions.Add( ss1Condition );
			DelaySetting2 delay = new DelaySetting2( new List<ICondition> { stoCondition } );
			CounterSetting counter = new CounterSetting( rampConditions );
			ThresholdSetting2 threshold = new ThresholdSetting2( thresholdConditions );
			UInt16TimeParameter timeParameter = new UInt16TimeParameter( rampConditions );
			// Both objects use the same class. The first takes the ...Max id with 0, the second
			// the ...Min id with 0.1. rampRule later names these two ids in its expression.
			SqsRampDecTimeParameter rampDecTime = new SqsRampDecTimeParameter( ParameterId2.ConfigurationParameterSfSqsRampDecTimeMax , 0 , rampConditions );
			SqsRampDecTimeParameter rampDecTolerance = new SqsRampDecTimeParameter( ParameterId2.ConfigurationParameterSfSqsRampDecTimeMin , 0.1 , rampConditions );
			GainSetting2 gain = new GainSetting2( gainConditions );
			// FunctionVariants yields the entries in the order they are added here. The
			// acknowledge-mode entry comes first and uses a cast id rather than a named member.
			List<ConfigItem> variants = new List<ConfigItem> ();
			variants.Add( new AcknowledgeModeParameter( (ParameterId2)32 , SafetyGroupNames.SqsGroup , "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE" ) );
			variants.Add( sqsType );
			variants.Add( monitoringMode );
			variants.Add( delay );
			variants.Add( counter );
			variants.Add( threshold );
			variants.Add( timeParameter );
			variants.Add( rampDecTime );
			variants.Add( rampDecTolerance );
			variants.Add( gain );
			// There is one position list per SS1 or SS2 image, each pairing a setting with two
			// numbers. Delay appears in all six lists, counter only in the two ramp lists,
			// threshold in the speed and ramp lists, and gain only in the three SS2 lists.
			List<ParameterPosition> ss1TimePositions = new List<ParameterPosition>();
			ss1TimePositions.Add ( new ParameterPosition( delay , 0.51 , 0.84 ) );
			
			List<ParameterPosition> ss1SpeedPositions = new List<ParameterPosition>();
			ss1SpeedPositions.Add( new ParameterPosition( delay , 0.56 , 0.97 ) );
			ss1SpeedPositions.Add( new ParameterPosition( threshold , 0.69 , 0.84 ) );
			List<ParameterPosition> ss1RampPositions = new List<ParameterPosition>();
			ss1RampPositions.Add( new ParameterPosition( delay , 0.56 , 0.97 ) );
			ss1RampPositions.Add( new ParameterPosition( counter , 0.3 , 0.84 ) );
			ss1RampPositions.Add( new ParameterPosition( threshold , 0.69 , 0.84 ) );
			List<ParameterPosition> ss2TimePositions = new List<ParameterPosition>();
			ss2TimePositions.Add( new ParameterPosition( delay , 0.46 , 0.74 ) );
			ss2TimePositions.Add( new ParameterPosition( gain , 0.85 , 0.26 ) );
			List<ParameterPosition> ss2SpeedPositions = new List<ParameterPosition>();
			ss2SpeedPositions.Add( new ParameterPosition( delay , 0.43 , 0.97 ) );
			ss2SpeedPositions.Add( new ParameterPosition( threshold , 0.5 , 0.84 ) );
			ss2SpeedPositions.Add( new ParameterPosition( gain , 0.85 , 0.43 ) );
			List<ParameterPosition> ss2RampPositions = new List<ParameterPosition>();
			ss2RampPositions.Add( new ParameterPosition( delay , 0.43 , 0.97 ) );
			ss2RampPositions.Add( new ParameterPosition( counter , 0.28 , 0.84 ) );
			ss2RampPositions.Add( new ParameterPosition( threshold , 0.5 , 0.84 ) );
			ss2RampPositions.Add( new ParameterPosition( gain , 0.85 , 0.43 ) );
			// The code adds seven images. The STO image has a single type term and a null position
			// list. SS1 and SS2 each get one image per monitoring value (Time, TimeZeroSpeed,
			// TimeZeroSpeedRamp), combining a type term with a monitoring term.
			List<ConditionalImage> images = new List<ConditionalImage>();
			images.Add( new ConditionalImage( "STO_SBC_1.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSto ) )
			} , null ) );
			images.Add ( new ConditionalImage( "SQS_SS1_1.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs1 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.Time ) )
			} , ss1TimePositions ) );
			images.Add( new ConditionalImage( "SQS_SS1_2.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs1 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeed ) )
			} , ss1SpeedPositions ) );
			images.Add ( new ConditionalImage( "SQS_SS1_3.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs1 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeedRamp ) )
			} , ss1RampPositions ) );
			images.Add ( new ConditionalImage( "SQS_SS2_SOS_1.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs2 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.Time ) )
			} , ss2TimePositions ) );
			images.Add( new ConditionalImage( "SQS_SS2_SOS_2.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs2 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeed ) )
			} , ss2SpeedPositions ) );
			images.Add( new ConditionalImage( "SQS_SS2_SOS_3.svg" , new List<ConditionTerm>
			{
				new ParameterCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs2 ) ) ,
				new ParameterCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeedRamp ) )
			} , ss2RampPositions ) );
			// The single dependency links the general SupportedEncoder parameter to the SS2 value
			// of sqsType. That parameter is referenced by function kind and id, not by a setting
			// object.
			List<DependentParameterCondition> dependencies = new List<DependentParameterCondition>();
			SafetyParameterReference encoderReference = new SafetyParameterReference( ParameterKind.General_Parameters , ParameterId2.ConfigurationParameterSupportedEncoder );
			dependencies.Add( new DependentParameterCondition( new List<IOperand> { encoderReference } , sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs2 ) ) );
			_images = images;
			_variants = variants;
			// CreateChecks takes the finished setting objects, so it is called only after all of
			// them exist.
			_settings = CreateChecks( monitoringMode , sqsType , delay , counter , threshold , rampDecTime , rampDecTolerance );
			_dependencies = dependencies;
			
		}
		public override IEnumerable<IPage> FunctionImages { get { return _images; } }
		public override IEnumerable<ConfigItem> FunctionVariants { get { return _variants; } }
		public override IEnumerable<IBinding> FunctionDependencies { get { return _dependencies; } }
		/// <summary>
		/// This property returns null instead of a sequence, so any caller enumerating
		/// FunctionConditions has to test for null first.
		/// </summary>
		public override IEnumerable<Encoder> FunctionConditions { get { return null; } }
		public override IEnumerable<ICheck> FunctionSettings { get { return _settings; } }
		/// <summary>
		/// Wraps five settings in references and builds four ValidationRule objects. Each rule is
		/// made from an expression string, a message key, a condition list and zero or more
		/// operands. monitoringMode and sqsType are used only inside conditions, never as operands.
		/// </summary>
		private IEnumerable<ICheck> CreateChecks ( MonitoringModeSetting monitoringMode , SqsTypeSetting sqsType , DelaySetting2 delay , CounterSetting counter , ThresholdSetting2 threshold , SqsRampDecTimeParameter rampDecTime , SqsRampDecTimeParameter rampDecTolerance )
		{
			SafetyParameterReference delayOperand = new SafetyParameterReference( delay );
			SafetyParameterReference counterOperand = new SafetyParameterReference( counter );
			SafetyParameterReference thresholdOperand = new SafetyParameterReference( threshold );
			SafetyParameterReference rampDecTimeOperand = new SafetyParameterReference( rampDecTime );
			SafetyParameterReference rampDecToleranceOperand = new SafetyParameterReference( rampDecTolerance );
			List<ICheck> checks = new List<ICheck>();
			// string.Format writes the enum names into the text, giving
			// getParameterValue('ConfigurationParameterSfSqsTd1') >
			// getParameterValue('ConfigurationParameterSfSqsT1')*1000. With T1 = 2 and Td1 = 2500
			// it compares 2500 > 2000 and is true; with Td1 = 1500 it is false.
			ValidationRule counterRule = new ValidationRule ( string.Format ( "getParameterValue('{0}') > getParameterValue('{1}')*1000" , ParameterId2.ConfigurationParameterSfSqsTd1 , ParameterId2.ConfigurationParameterSfSqsT1 ) , PlausibilityMessageKeys.SrsSf00344 , new List<ICondition>
			{
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.Time ) ) ,
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeed ) )
			} , delayOperand , counterOperand );
			// Same shape as counterRule, comparing Td2 against T1 times 1000. Its conditions use
			// Time and TimeZeroSpeedRamp instead of TimeZeroSpeed, and its operands are listed
			// threshold first, then delay.
			ValidationRule thresholdRule = new ValidationRule ( string.Format ( "getParameterValue('{0}') > getParameterValue('{1}')*1000" , ParameterId2.ConfigurationParameterSfSqsTd2 , ParameterId2.ConfigurationParameterSfSqsT1 ) , PlausibilityMessageKeys.SrsSf00345 , new List<ICondition>
			{
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.Time ) ) ,
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeedRamp ) )
			} , thresholdOperand , delayOperand );
			// The expression is true only when both ramp ids read 0; for example, Min 0 and Max
			// 0.5 gives false. This is the only one of the four rules whose condition list mixes
			// monitoring and type conditions.
			ValidationRule rampRule = new ValidationRule ( string.Format ( "getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0" , ParameterId2.ConfigurationParameterSfSqsRampDecTimeMin , ParameterId2.ConfigurationParameterSfSqsRampDecTimeMax ) , PlausibilityMessageKeys.SrsSf00346 , new List<ICondition>
			{
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.Time ) ) ,
				new SafetyFunctionCondition( monitoringMode , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeed ) ) ,
				new SafetyFunctionCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSto ) )
			} , rampDecTimeOperand , rampDecToleranceOperand );
			// {0} is used twice, and enum values are inserted as integers through Convert.ToInt32,
			// so the text compares raw numbers. It is true when the encoder parameter equals
			// NoEncoder and either monitoring is TimeZeroSpeed or TimeZeroSpeedRamp, or the type
			// is SS2. With monitoring Time, type SS1 and NoEncoder it is false. No operands are
			// passed.
			ValidationRule encoderRule = new ValidationRule ( string.Format ( "(getParameterValue('{0}') == {1} || getParameterValue('{0}') == {2}  || getParameterValue('{3}') == {4} ) && (getParameterValue('{5}') == {6})" , ParameterId2.ConfigurationParameterSfSqsMonitoring , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeed ) , Convert.ToInt32 ( MonitoringValue.TimeZeroSpeedRamp ) , ParameterId2.ConfigurationParameterSfSqsType , Convert.ToInt32 ( SqsTypeValue.SqsSs2 ) , ParameterId2.ConfigurationParameterSupportedEncoder , Convert.ToInt32 ( SupportedEncoderSelect.NoEncoder ) ) , PlausibilityMessageKeys.SrsSf00347 , new List<ICondition>
			{
				new SafetyFunctionCondition( sqsType , Convert.ToInt32 ( SqsTypeValue.SqsSto ) )
			} );
			// The rules are added in a fixed order, and FunctionSettings yields them in that same
			// order.
			checks.Add ( counterRule );
			checks.Add ( thresholdRule );
			checks.Add ( rampRule );
			checks.Add ( encoderRule );
			return checks;
		}
	}
}
