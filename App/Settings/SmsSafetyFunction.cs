/*
 * Defines a safety function for selection in a settings UI: an icon, an identifier, editable
 * parameters, a diagram that places two of them, the encoders it supports and a set of
 * plausibility rules. The constructor creates the two numeric parameters once and shares those
 * same instances between the variant list, the diagram positions and the rules built by Configure,
 * so all three refer to one object per parameter. The overridden properties return the collections
 * built there and never rebuild them.
 */
using System.Collections.Generic;
using Safe.Adapter.SafetyFunction.Enums;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    using System;

    /// <summary>
    /// Safety function passed to the base as identifier 8 with its icon file, holding fixed lists
    /// that the overridden properties expose.
    /// </summary>
    public class SmsSafetyFunction : SafetyFunctionDefinition
    {
        /// <summary>
        /// Holds exactly the one encoder given to the constructor.
        /// </summary>
        private readonly IEnumerable<Encoder> _itemsSource;
        private readonly IEnumerable<IPage> _pageSource;
        private readonly IEnumerable<ConfigItem> _parameterSource;
        /// <summary>
        /// Rule list built once by Configure; it is not recomputed when parameter values change.
        /// </summary>
        private readonly IEnumerable<ICheck> _subPageSource;

        /// <summary>
        /// Builds every collection up front, so each getter is a plain field read.
        /// </summary>
        public SmsSafetyFunction(Encoder supportedEncoder) : base(
            "SMS-icon.svg", false, (ParameterKind) 8, false)
        {
            // Both parameters are created before the lists because the same objects are placed on
            // the diagram and passed to Configure.
            var counter = new Int32TimeParameter();
            var acknowledgeType = new Int32RangeParameter();
            var parms = new List<ConfigItem>
            {
                new AcknowledgeModeParameter((ParameterId2) 37, SafetyGroupNames.SmsGroup,
                    "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"),
                counter,
                acknowledgeType
            };


            // A single diagram with no condition (null) on which both parameters are positioned at
            // the same horizontal offset, one above the other.
            _pageSource = new List<ConditionalImage>
            {
                new ConditionalImage("SMS.svg", null,
                    new List<ParameterPosition>
                    {
                        new ParameterPosition(counter, 0.12, 0.43),
                        new ParameterPosition(acknowledgeType, 0.12, 0.73)
                    })
            };

            _parameterSource = parms;

            _itemsSource = new List<Encoder> {supportedEncoder};
            // Must run after counter and acknowledgeType exist, since the rules wrap these
            // instances.
            _subPageSource = Configure(acknowledgeType, counter);
        }

        public override IEnumerable<IPage> FunctionImages
        {
            get { return _pageSource; }
        }

        public override IEnumerable<ConfigItem> FunctionVariants
        {
            get { return _parameterSource; }
        }

        /// <summary>
        /// Yields null rather than an empty sequence, so callers must check before enumerating.
        /// </summary>
        public override IEnumerable<IBinding> FunctionDependencies
        {
            get { return null; }
        }

        public override IEnumerable<Encoder> FunctionConditions
        {
            get { return _itemsSource; }
        }

        public override IEnumerable<ICheck> FunctionSettings
        {
            get { return _subPageSource; }
        }

        /// <summary>
        /// Builds four validation rules in a fixed order. Placeholders are filled by string.Format,
        /// so each enum argument is written out in its string form and each Convert.ToInt32
        /// argument as a number.
        /// </summary>
        private IEnumerable<ICheck> Configure(Int32RangeParameter acknowledge,
            Int32TimeParameter counter)
        {
            // These references link the two parameters to the first and last rules.
            var ackParam1 = new SafetyParameterReference(counter);
            var ackParam2 = new SafetyParameterReference(acknowledge);

            var constraints = new List<ICheck>();

            // Expression is true only when parameters 89 and 90 both read zero; for example 0 and
            // 3 gives false.
            constraints.Add(new ValidationRule(
                string.Format("getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0", (ParameterId2) 89,
                    (ParameterId2) 90), PlausibilityMessageKeys.SrsSf00699, ackParam1, ackParam2));


            // Convert.ToInt32 of enum value 0 is 0, so the text compares parameter 25 against 0.
            constraints.Add(new ValidationRule(
                string.Format("getParameterValue('{0}') == {1}", (ParameterId2) 25,
                    Convert.ToInt32((SupportedEncoderSelect) 0)), PlausibilityMessageKeys.ReqEncoder));


            // Index {5} is used four times, so all four parameter checks compare against the same
            // number. The expression holds only when function 14 is not included and none of
            // parameters 116 to 119 equals the Sms digital-input value.
            constraints.Add(new ValidationRule(string.Format(
                "!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})",
                (ParameterKind) 14, (ParameterId2) 116, (ParameterId2) 117, (ParameterId2) 118, (ParameterId2) 119,
                Convert.ToInt32(DigitalInputValue.Sms))
                , PlausibilityMessageKeys.SrsSf00701));


            // Fourteen conditions on the general supported-encoder parameter, each with a
            // different encoder value; all are attached to the last rule.
            var encoders = new List<SafetyFunctionCondition>
            {
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 64)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 196)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 2)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 66)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 0)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder),
                    Convert.ToInt32((SupportedEncoderSelect) 8)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 1)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 17)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 145)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 129)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 128)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 4)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 68)),
                new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters,
                    ParameterId2
                        .ConfigurationParameterSupportedEncoder), Convert.ToInt32((SupportedEncoderSelect) 132))
            };

            // Compares magnitudes, so sign is ignored: values -5 and 5 make the expression false,
            // while -5 and 4 make it true.
            constraints.Add(new ValidationRule(
                string.Format("Math.abs(getParameterValue('{0}')) != Math.abs(getParameterValue('{1}'))",
                    (ParameterId2) 89
                    , (ParameterId2) 90),
                PlausibilityMessageKeys.EqualLimitsRequired,
                encoders,
                ackParam1, ackParam2
                ));

            // Returned in the order added, which is the order the rules are evaluated or shown if
            // consumers keep list order.
            return constraints;
        }
    }
}
