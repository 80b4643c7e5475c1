/*
 * Builds the fixed list of configuration entries once, in the constructor, and hands that same
 * list out through four getters. Several entries share objects: one encoder select parameter and
 * the general parameters feed the digital input disable conditions, the four digital inputs feed
 * the digital output module and the Ss1 and Ss2 entries, the two ramp operand lists go to four
 * entries, and one SQS icon block goes to five entries and is also listed itself. Each shared
 * object is created before the entries that take it.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class ParameterCatalog : IParameterCatalog, ServiceHandlers.IFunctionCatalogSource
    {
        /// <summary>
        /// Filled only by the constructor; the order of the Add calls is the order every getter
        /// enumerates.
        /// </summary>
        private readonly IList<CatalogEntry> parameters = new List<CatalogEntry>();

        public ParameterCatalog(IDateTextEncoder textEncoder, App.Background.IInvalidFileNameCharsProvider configurationProvider)
        {
            StoSbcConfiguration stoSbc = new StoSbcConfiguration();

            // Operand references to the five ramp 1 general parameters; this one list instance is
            // passed to Ss1, Ss2, Ssr and Sls.
            List<IOperand> ramp1Parameters = new List<IOperand>
            {
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp1Speed),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp1DecTimeMin),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp1DecTimeMax),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp1AccTimeMin),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp1AccTimeMax)
            };

            // The same five ramp fields for ramp 2, in the same order as the ramp 1 list.
            List<IOperand> ramp2Parameters = new List<IOperand>
            {
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp2Speed),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp2DecTimeMin),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp2DecTimeMax),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp2AccTimeMin),
                new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSfRamp2AccTimeMax)
            };

            EncoderSelectParameter encoderSelect = new EncoderSelectParameter();
            // GeneralParameters takes the encoder selection and the invalid file-name characters,
            // which are fetched once here; both objects are then captured by the disable
            // conditions below.
            GeneralParameters generalParameters = new GeneralParameters(textEncoder, encoderSelect, configurationProvider.GetInvalidFileNameChars());

            // Each condition ties digital input 1 to one encoder select value; Convert.ToInt32 of
            // the cast gives the same integer back, so (SupportedEncoderSelect)18 yields 18.
            List<ICondition> digitalInput1Conditions = new List<ICondition>
            {
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)18)),
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)20)),
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)17)),
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)16)),
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)48)),
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)80))
            };

            // Digital input 2 is disabled only for value 48, one of the six values that disable
            // input 1.
            List<ICondition> digitalInput2Conditions = new List<ICondition>
            {
                new SafetyFunctionCondition(encoderSelect, generalParameters, Convert.ToInt32((SupportedEncoderSelect)48))
            };

            DigitalInputSelectParameter digitalInput1 = new DigitalInputSelectParameter(ParameterId2.DigitalInput1, "DIGITALINPUT1", SafetyGroupNames.Inputs, digitalInput1Conditions);
            DigitalInputSelectParameter digitalInput2 = new DigitalInputSelectParameter(ParameterId2.DigitalInput2, "DIGITALINPUT2", SafetyGroupNames.Inputs, digitalInput2Conditions);
            // Inputs 3 and 4 pass null, so they have no disable conditions.
            DigitalInputSelectParameter digitalInput3 = new DigitalInputSelectParameter(ParameterId2.DigitalInput3, "DIGITALINPUT3", SafetyGroupNames.Inputs, null);
            DigitalInputSelectParameter digitalInput4 = new DigitalInputSelectParameter(ParameterId2.DigitalInput4, "DIGITALINPUT4", SafetyGroupNames.Inputs, null);

            // Only the icon block is added to the list; sqsType reaches the catalog solely through
            // it.
            SqsTypeSetting sqsType = new SqsTypeSetting();
            SqsIconBlock sqsIcon = new SqsIconBlock(sqsType);
            // Built before Ss1 and Ss2 because both take the output module along with the four
            // inputs.
            DigitalOutputModule digitalOutputs = new DigitalOutputModule(digitalInput1, digitalInput2, digitalInput3, digitalInput4);

            this.parameters.Add(generalParameters);
            this.parameters.Add(digitalOutputs);
            this.parameters.Add(new FieldbusModule());
            this.parameters.Add(stoSbc);
            this.parameters.Add(new SdiFunctionBlock(sqsIcon));
            this.parameters.Add(new Ss1Configuration(digitalInput1, digitalInput2, digitalInput3, digitalInput4, digitalOutputs, ramp1Parameters, ramp2Parameters));
            this.parameters.Add(new Ss2RampFunction(digitalInput1, digitalInput2, digitalInput3, digitalInput4, digitalOutputs, ramp1Parameters, ramp2Parameters));
            // Created earlier but listed here, after the Sdi entry that was built with it.
            this.parameters.Add(sqsIcon);
            this.parameters.Add(new SsrRampSafetyFunction(ramp1Parameters, ramp2Parameters, sqsIcon));
            this.parameters.Add(new SlsRampPage(ramp1Parameters, ramp2Parameters, sqsIcon));
            this.parameters.Add(new SarSafetyFunction(sqsIcon));
            this.parameters.Add(new SsmSetupWizard());
            this.parameters.Add(new SmsSafetyFunction(sqsIcon));
        }

        public IEnumerable<CatalogEntry> GetParameters()
        {
            // Returns the list instance itself, not a copy.
            return this.parameters;
        }

        // The handlers read the same pages through ServiceHandlers.IFunctionCatalogSource.
        public IEnumerable<ServiceHandlers.ISafetyFunction> GetFunctions()
        {
            // CatalogEntry must be usable as ServiceHandlers.ISafetyFunction for the same list to
            // be returned as this sequence type.
            return this.parameters;
        }

        public IEnumerable<ServiceHandlers.ISafetyFunction> GetSafetyFunctions()
        {
            // Same list instance as GetParameters and GetFunctions.
            return this.parameters;
        }

        public IEnumerable<ServiceHandlers.ISafetyFunction> GetSafetyFunctionDataList()
        {
            // Same list instance again, in the same order.
            return this.parameters;
        }
    }
}
