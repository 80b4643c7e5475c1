using System.Collections.Generic;
using System.Linq;
using App;
using GARDEZO.Core.Transport.HMI;
using Xunit;

namespace Tests
{
    public class HmiFramingTests
    {
        private static List<byte[]> Extract(IEnumerable<byte[]> frames)
        {
            var buffer = frames.SelectMany(f => f).ToList();
            var framer = new MessageFramer(8);
            var result = new List<byte[]>();
            byte[] frame;
            while (framer.ExtractFrame(ref buffer, out frame) == OrderResult.Greater)
            {
                result.Add(frame);
            }
            return result;
        }

        [Fact]
        public void MessageIsFramedCheckedAndReassembled()
        {
            var data = new byte[] { 1, 0x10, 2, 3, 4, 5, 6, 7, 8, 0x10, 0x03, 9 };
            var message = new HmiProtocolMessage { Object = 42, Data = data, Type = MessageType.WRITE };

            IList<byte[]> frames = new MessageFramer(8).Fragment(message);

            Assert.Equal(2, frames.Count);
            Assert.Equal(new byte[] { 0x10, 0x17 }, frames[0].Skip(frames[0].Length - 3).Take(2));
            Assert.Equal(new byte[] { 0x10, 0x03 }, frames[1].Skip(frames[1].Length - 3).Take(2));
            List<byte[]> received = Extract(frames);
            Assert.Equal(2, received.Count);
            Assert.All(received, f => Assert.True(Checksum.IsValid(f)));
            HmiProtocolMessage back = MessageFramer.Reassemble(received, null);
            Assert.Equal(42, back.Object);
            Assert.Equal(MessageType.WRITE, back.Type);
            Assert.Equal(data, back.Data);
        }

        [Fact]
        public void CorruptFrameFailsItsChecksum()
        {
            var message = new HmiProtocolMessage { Object = 7, Data = new byte[] { 1, 2, 3 }, Type = MessageType.READ };
            byte[] frame = Extract(new MessageFramer(8).Fragment(message)).Single();
            Assert.True(Checksum.IsValid(frame));

            frame[5] ^= 0x01;

            Assert.False(Checksum.IsValid(frame));
        }
    }
}
