using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using App.Background;
using App.Configuration;
using App.SafetyConfig;
using App.Settings;
using Newtonsoft.Json;
using Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog;
using Safe.Core;
using Safe.Core.Container;
using ServiceHandlers;
using WebHost;
using Xunit;

namespace Tests
{
    public class CatalogTests
    {
        private static readonly ParameterCatalog Catalog =
            new ParameterCatalog(new DateTimeConverter(), new InvalidFileNameCharsProvider());

        /// <summary>Asks getFunctionCatalog of the program started with these settings in its settings file.</summary>
        private static GetFunctionCatalogResponse AskCatalog(PlausibilityOptions settings)
        {
            var config = ConfigurationManager.OpenExeConfiguration(typeof(CompositionRoot).Assembly.Location);
            config.AppSettings.Settings["DisablePlausibilityCheck"].Value = settings.DisablePlausibilityCheck.ToString();
            config.AppSettings.Settings["DisableLocalizedPlausibilityCheckErrorMessages"].Value =
                settings.DisableLocalizedPlausibilityCheckErrorMessages.ToString();
            config.Save();
            using (var requests = new Requests())
                return JsonConvert.DeserializeObject<GetFunctionCatalogResponse>(requests.Ok("getFunctionCatalog"));
        }

        private static IFunctionParameter Parameter(SafetyFunctionId function, SafetyParameterId parameter)
        {
            return Catalog.GetSafetyFunctions().First(f => f.FunctionId == function)
                .Parameters.First(p => p.ParameterId == parameter);
        }

        [Fact]
        public void GetFunctionCatalogListsTheFunctionsParametersAndRules()
        {
            var catalog = AskCatalog(new PlausibilityOptions());

            Assert.Equal(13, catalog.Count);
            var sqs = catalog.Single(f => f.Id == SafetyFunctionId.Sqs.ToString());
            Assert.Equal("SQS-icon.svg", sqs.Icon);
            var type = sqs.Parameters.Single(p => p.Id == SafetyParameterId.ConfigurationParameterSfSqsType.ToString());
            Assert.Equal(SafetyParameterUiType.Select.ToString().ToLower(), type.Parametertype);
            Assert.NotEmpty(sqs.PlausibilityChecks);
            Assert.DoesNotContain(sqs.PlausibilityChecks, c => c.Error.StartsWith("ID="));
        }

        [Fact]
        public void GetFunctionCatalogFollowsThePlausibilitySettings()
        {
            var noChecks = AskCatalog(new PlausibilityOptions { DisablePlausibilityCheck = true });
            Assert.All(noChecks, f => Assert.Empty(f.PlausibilityChecks));

            var keys = AskCatalog(new PlausibilityOptions { DisableLocalizedPlausibilityCheckErrorMessages = true });
            Assert.All(keys.SelectMany(f => f.PlausibilityChecks), c => Assert.StartsWith("ID=", c.Error));
        }

        public static IEnumerable<object[]> Writes()
        {
            // One parameter of each kind: number, selection, on/off, output-group flag, text, date.
            yield return Row(SafetyFunctionId.General_Parameters, SafetyParameterId.ConfigurationParameterSfRamp1Speed, 1200.0, c => c.SfRamp1Speed, 1200u);
            yield return Row(SafetyFunctionId.Ss1, SafetyParameterId.ConfigurationParameterSfSs1Td1, 300.0, c => c.SfSs1Td1, (ushort)300);
            yield return Row(SafetyFunctionId.Sqs, SafetyParameterId.ConfigurationParameterSfSqsT1, 0.5, c => c.SfSqsT1, 500u);
            yield return Row(SafetyFunctionId.Sqs, SafetyParameterId.ConfigurationParameterSfSqsType, 2, c => c.SfSqsType, SqsTypeValue.SqsSs2);
            yield return Row(SafetyFunctionId.Input_Output, SafetyParameterId.DigitalInput3, (int)Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1, c => c.SfSs1InputSelect, InputSelect.Input3);
            yield return Row(SafetyFunctionId.Sto, SafetyParameterId.SbcEnabled, true, c => c.SafetyFunctionsInUse.Contains(ActiveSafetyFunctions.Sbc), true);
            yield return Row(SafetyFunctionId.Input_Output, SafetyParameterId.Group6SmsReached, true, c => c.OutGroup6.Contains(OutGroupEntryB.Item4F), true);
            yield return Row(SafetyFunctionId.General_Parameters, SafetyParameterId.METADATAPROJECTNAME, "Press 4", c => c.MetaDataProjectName, "Press 4");
            yield return Row(SafetyFunctionId.General_Parameters, SafetyParameterId.MetadataTimestamp, "2026-03-01 08:15", c => c.MetadataTimeStamp, new DateTime(2026, 3, 1, 8, 15, 0));
        }

        private static object[] Row<T>(SafetyFunctionId function, SafetyParameterId parameter, object value, Func<DefaultSafetyConfig, T> field, T expected)
        {
            return new object[] { function, parameter, value, (Func<DefaultSafetyConfig, object>)(c => field(c)), expected };
        }

        [Theory]
        [MemberData(nameof(Writes))]
        public void AValueWrittenThroughTheCatalogLandsInItsContainerField(SafetyFunctionId function, SafetyParameterId parameter,
            object value, Func<DefaultSafetyConfig, object> field, object expected)
        {
            DriveEntry entry = new DefaultSafetyConfig(false);
            var setting = Parameter(function, parameter);

            setting.WriteValue(entry, value);

            // The container the project file and the drive receive holds the value.
            var saved = (DefaultSafetyConfig)new ContainerFactory().Create(entry.Serialize());
            Assert.Equal(expected, field(saved));
            Assert.Equal(Convert.ToString(setting.ReadValue(entry)), Convert.ToString(setting.ReadValue(saved)));
        }

        [Fact]
        public void SqsDelayIsDisabledWhileTheSqsTypeIsSto()
        {
            var delay = Parameter(SafetyFunctionId.Sqs, SafetyParameterId.ConfigurationParameterSfSqsT1);

            var condition = Assert.Single(delay.DisableConditions);
            Assert.Equal(SafetyParameterId.ConfigurationParameterSfSqsType, condition.ParameterId);
            Assert.Equal((int)SqsTypeValue.SqsSto, condition.ParameterConditionValue);
        }

        [Fact]
        public void SarRuleNamesTheParametersItRelatesTo()
        {
            var sar = AskCatalog(new PlausibilityOptions()).Single(f => f.Id == SafetyFunctionId.Sar.ToString());
            var ids = sar.Parameters.Select(p => p.Id).ToList();
            var rule = sar.PlausibilityChecks.First(c => c.RelatedParameters != null && c.RelatedParameters.Length == 2);

            foreach (var path in rule.RelatedParameters)
            {
                var id = path.Substring(path.IndexOf('.') + 1);
                Assert.Contains(id, ids);
                Assert.Contains("getParameterValue('" + id + "') == 0", rule.PlausibilityJavaScript);
            }
        }

        [Fact]
        public void Ss2IRampRuleAndDecelerationDependenciesReadSs2Parameters()
        {
            var ss2 = AskCatalog(new PlausibilityOptions()).Single(f => f.Id == SafetyFunctionId.Ss2.ToString());

            var rule = ss2.PlausibilityChecks.Single(c => c.Error == PlausibilityMessageKeys.SrsSf00736);
            Assert.Contains("getParameterValue('" + SafetyParameterId.Ss2IRampTime + "')*1000", rule.PlausibilityJavaScript);

            var paths = ss2.Dependencies.Select(d => d.Path).Where(p => p.EndsWith("." + SafetyParameterId.Ss2Deceleration)).ToList();
            Assert.Equal(3, paths.Count);
            Assert.All(paths, p => Assert.Equal(SafetyFunctionId.Ss2 + "." + SafetyParameterId.Ss2Deceleration, p));
        }
    }
}
