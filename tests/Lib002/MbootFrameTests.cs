using App;
using GARDEZO.Core.Transport.Mboot.Protocol;
using Xunit;

namespace Tests
{
    public class MbootFrameTests
    {
        private static ushort InternetChecksum(byte[] data, int length)
        {
            uint sum = 0;
            for (int i = 0; i < length; i += 2)
            {
                sum += (uint)((data[i] << 8) + (i + 1 < length ? data[i + 1] : 0));
            }
            while ((sum >> 16) != 0)
            {
                sum = (sum & 0xFFFF) + (sum >> 16);
            }
            return (ushort)~sum;
        }

        [Fact]
        public void DataFrameCarriesItsChecksumAndParsesBack()
        {
            var data = new byte[] { 0x10, 0x20, 0x30, 0x40, 0x55 };
            byte[] bytes = new DataFrame(3, 0x00012345, data, false).GetFrameAsByteArray();

            ushort expected = InternetChecksum(bytes, bytes.Length - 2);
            Assert.Equal(expected, (ushort)((bytes[bytes.Length - 2] << 8) | bytes[bytes.Length - 1]));
            IDataFrame frame = null;
            var parser = new FrameParser(null, new NullLogger());
            Assert.Equal(1, parser.TryReadDataFrame(bytes, ref frame));
            Assert.Equal(0x00012345u, frame.DataAddress);
            Assert.Equal(data, frame.Data);

            bytes[9] ^= 0x01;
            Assert.Equal(-2, parser.TryReadDataFrame(bytes, ref frame));
        }
    }
}
