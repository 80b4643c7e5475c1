/*
 * Defines one safety function for the settings layer. The constructor builds five configuration
 * parameters, one image that places four of them, a one-item condition list holding the supplied
 * encoder, and four validation rules; the overridden properties then return these stored
 * collections. The validation rules are built last, from the same parameter instances that appear
 * in the variant list, so rule references and the listed parameters are the same objects.
 */
using App.Settings;
using Safe.Adapter.SafetyFunction.Enums;
using System;
using System.Collections.Generic;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    /// <summary>
    /// Passes fixed base arguments: an icon file name, two flags and a function id cast from a
    /// number.
    /// </summary>
    public class  SdiFunctionBlock : SafetyFunctionDefinition
    {
        private readonly IEnumerable<IPage>
            images;
        private readonly IEnumerable<ConfigItem>
            variants;
        private readonly IEnumerable<Encoder>
            conditions;
        private readonly IEnumerable<ICheck>
            settings;
        /// <summary>
        /// The given encoder becomes the sole item of FunctionConditions; it is stored as passed,
        /// with no null check.
        /// </summary>
        public SdiFunctionBlock(
            Encoder encoder)
            : base("SDI-icon.svg", false, (ParameterKind)11, true)
        {
            settings = null;
            // These four instances are shared by the parameter list, the image positions and, for
            // the first two, the validation rules, so they must be created once and reused.
            var responseTime = new ResponseTimeParameter();
            var compactCount = new CompactCountParameter();
            var scanCycle = new ScanCycleParameter();
            var scaleFactor = new ScaleFactorParameter();
            var parameters = new List<ConfigItem>();
            // The acknowledge-mode parameter is listed first but gets no image position below.
            parameters.Add(new AcknowledgeModeParameter((ParameterId2)29, SafetyGroupNames.SdiGroup, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"));
            parameters.Add(responseTime);
            parameters.Add(compactCount);
            parameters.Add(scanCycle);
            parameters.Add(scaleFactor);
            var positions = new List<IParameterLimit>();
            // Each position ties one parameter instance to two fractional values; all four values
            // lie between 0 and 1.
            positions.Add(new ParameterPosition(responseTime, 0.48, 0.91));
            positions.Add(new ParameterPosition(compactCount, 0.41, 0.78));
            positions.Add(new ParameterPosition(scanCycle, 0.05, 0.39));
            positions.Add(new ParameterPosition(scaleFactor, 0.81, 0.45));
            var imageList = new List<ConditionalImage>();
            // A single conditional image is created with a null second argument and the position
            // list.
            imageList.Add(
                new ConditionalImage(
                    "SDI.svg",
                    null,
                    positions));
            images = imageList;
            variants = parameters;
            var encoders = new List<Encoder>();
            encoders.Add(encoder);
            conditions = encoders;
            // Runs after the parameters exist, because the rules wrap references to the
            // responseTime and compactCount objects built above.
            settings = CreateSettings(responseTime, compactCount);
        }
        public override IEnumerable<IPage>
            FunctionImages
        {
            get
            {
                return images;
            }
        }
        public override IEnumerable<ConfigItem>
            FunctionVariants
        {
            get
            {
                return variants;
            }
        }
        public override IEnumerable<IBinding>
            FunctionDependencies
        {
            get
            {
                // Always returns null, so callers get no dependency collection from this function.
                return null;
            }
        }
        public override IEnumerable<Encoder> FunctionConditions
        {
            get
            {
                return conditions;
            }
        }
        public override IEnumerable<ICheck>
            FunctionSettings
        {
            get
            {
                return settings;
            }
        }
        /// <summary>
        /// Returns the rules in fixed order: scan cycle, response time, encoder, digital input.
        /// </summary>
        private IEnumerable<ICheck>
            CreateSettings(
                ResponseTimeParameter responseTime,
                CompactCountParameter compactCount)
        {
            var responseTimeReference =
                new SafetyParameterReference((IParameterSource)responseTime);
            var compactCountReference =
                new SafetyParameterReference((IParameterSource)compactCount);
            var rules = new List<ICheck>();
            // The expression compares one parameter with the reciprocal of another; if the second
            // is 4, the first is compared against 0.25. Unlike the other rules it passes no
            // operands.
            var scanCycleRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}')  < (1 / getParameterValue('{1}'))",
                        (ParameterId2)96,
                        (ParameterId2)23),
                    PlausibilityMessageKeys.SrsSf00552,
                    new IOperand[0]);
            // Compares one parameter against the other times 1000; a second value of 2 gives a
            // threshold of 2000.
            var responseTimeRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') > getParameterValue('{1}')*1000",
                        (ParameterId2)93,
                        (ParameterId2)94),
                    PlausibilityMessageKeys.SrsSf00553,
                    new IOperand[] { responseTimeReference, compactCountReference });
            // Convert.ToInt32 turns the enum value into its integer, so the expression compares
            // against the number 0.
            var encoderRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') === {1}",
                        (ParameterId2)25,
                        Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)0)),
                    PlausibilityMessageKeys.ReqEncoder,
                    new IOperand[] { new SafetyParameterReference((ParameterKind)12, (ParameterId2)25) });
            // Placeholders {1}, {4}, {5} and {6} name four parameters, while {2} and {3} are
            // reused for each; the expression holds only when function {0} is not included and
            // none of the four equals either digital input value.
            var digitalInputRule =
                new ValidationRule(
                    string.Format(
                        "!isFunctionIncluded('{0}') && ((getParameterValue('{1}') != {2} && getParameterValue('{1}') != {3}) && (getParameterValue('{4}') != {2} && getParameterValue('{4}') != {3}) && (getParameterValue('{5}') != {2} && getParameterValue('{5}') != {3}) && (getParameterValue('{6}') != {2} && getParameterValue('{6}') != {3}))",
                        (ParameterKind)14,
                        (ParameterId2)116,
                        Convert.ToInt32(
                            DigitalInputValue.SdIminus),
                        Convert.ToInt32(
                            DigitalInputValue.SdIplus),
                        (ParameterId2)117,
                        (ParameterId2)118,
                        (ParameterId2)119),
                    PlausibilityMessageKeys.SrsSf00555,
                    new IOperand[] { new SafetyParameterReference((ParameterKind)13, (ParameterId2)116) });
            rules.Add(scanCycleRule);
            rules.Add(responseTimeRule);
            rules.Add(encoderRule);
            rules.Add(digitalInputRule);
            return rules;
        }
    }
}
