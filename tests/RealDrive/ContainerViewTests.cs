using System.Linq;
using App;
using App.Settings;
using GARDEZO.Core.Safety;
using Safe.Core.Container;
using Safety.Configuration;
using Xunit;

namespace Tests
{
    public class ContainerViewTests
    {
        [Fact]
        public void OutputGroupFlagsWrittenThroughTheViewAreTheContainersGroupBits()
        {
            byte[] payload = Enumerable.Range(0, 832).Select(i => (byte)(i * 7 + 3)).ToArray();
            IConfigurationDataContainer data = BoardSafetyService.NewContainer(payload);
            ActivityContext catalog = new SafetyConfiguration(data);

            catalog.OutGroup1.Clear();
            catalog.OutGroup1.Add(OutGroupEntryA.SbcReached);

            Assert.Equal(1 << 5, data.Sfunc.OutputConfig.Group1);
        }
    }
}
