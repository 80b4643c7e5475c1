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
