using System.Linq;
using App;
using App.Settings;
using GARDEZO.Core.Safety;
using Safe.Core.Container;
using Safety.Configuration;
using ServiceHandlers;
using Xunit;

namespace Tests
{
    public class ContainerViewTests
    {
        [Fact]
        public void TheHandlersAndTheCatalogReadAndWriteTheDrivesContainerPayload()
        {
            byte[] payload = Enumerable.Range(0, 832).Select(i => (byte)(i * 7 + 3)).ToArray();
            IConfigurationDataContainer data = BoardSafetyService.NewContainer(payload);
            var view = new SafetyConfiguration(data);
            ActivityContext catalog = view;
            DriveEntry entry = view;

            catalog.Label = "Line 4";
            catalog.OutGroup1.Clear();
            catalog.OutGroup1.Add(OutGroupEntryA.SbcReached);
            data.MetaData.IsSealed = true;
            data.ValInfo.IsValidated = false;

            Assert.Equal("Line 4", data.MetaData.ProjectName);
            Assert.Equal(1 << 5, data.Sfunc.OutputConfig.Group1);
            Assert.Equal(data.ConfPar.InputDebFilterTimeOffOn[0].FirstWord, view.InputDebounceOffOn1A);
            // Sealed and validated are two flags of the container.
            Assert.True(entry.IsValidated);
            Assert.False(entry.IsVerified);
            Assert.Equal(data.ContainerAsBinary, entry.Serialize());
        }
    }
}
