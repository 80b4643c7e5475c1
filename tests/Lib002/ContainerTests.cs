using System.Linq;
using App;
using GARDEZO.Core.Safety;
using Xunit;

namespace Tests
{
    public class ContainerTests
    {
        private static byte[] Payload()
        {
            return Enumerable.Range(0, 832).Select(i => (byte)(i * 7 + 3)).ToArray();
        }

        private static ushort Word(byte[] data, int index)
        {
            return (ushort)(data[index] | data[index + 1] << 8);
        }

        [Fact]
        public void PayloadIsReadThroughItsBlocksAndWrittenBackUnchanged()
        {
            byte[] payload = Payload();
            IConfigurationDataContainer container = BoardSafetyService.NewContainer((byte[])payload.Clone());

            Assert.Equal(Word(payload, 0), container.MetaData.SizeOfConfData);
            Assert.Equal(payload[124], container.SysConf.GatewayUsed);
            Assert.Equal(Word(payload, 148 + 4), container.ConfPar.FPar.FParSourceAdd);
            Assert.Equal((payload[148 + 48 + 7] & 1) != 0, container.ConfPar.InputMode[3].B.Enabled);
            Assert.Equal(Word(payload, 148 + 104), container.ConfPar.TestOutputTestPulsePeriod.FirstWord);
            Assert.Equal(payload[258 + 50], container.Sfunc.Sto.InputSelect);
            Assert.Equal(payload[258 + 93 * 2], container.Sfunc.Ssm.InputSelect);
            Assert.Equal(payload, container.ContainerAsBinary);
        }

        [Fact]
        public void FieldWrittenThroughABlockLandsAtItsOffsetOnly()
        {
            byte[] payload = Payload();
            IConfigurationDataContainer container = BoardSafetyService.NewContainer((byte[])payload.Clone());

            container.Sfunc.Sls.Limit1 = 0x01020304;

            byte[] written = container.ContainerAsBinary;
            int at = 258 + 67 * 2 + 12;
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, written.Skip(at).Take(4).ToArray());
            Assert.Equal(payload.Take(at), written.Take(at));
            Assert.Equal(payload.Skip(at + 4), written.Skip(at + 4));
        }
    }
}
