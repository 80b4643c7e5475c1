using System.Collections.Generic;
using System.Linq;
using App;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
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

        [Fact]
        public void TransferEntriesAreLookedUpByTheirIndexWord()
        {
            var unit = new TransferUnit();
            var transfer = new ParameterTransferObject(unit, unit, new NullLogger());

            Assert.Single(transfer.GetParameterDefinitions());
        }

        /// <summary>
        /// Holds one transfer entry (count 1, index 7) and knows only the definition at index 7.
        /// </summary>
        private class TransferUnit : ISyncDeviceProtocol, IParameterDefinitionObject
        {
            public ProtocolState State => ProtocolState.Connected;

            public void Connect()
            {
            }

            public void SendRead(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0)
            {
                byte[] entry = outMessage.Data[1] == 1 ? new byte[] { 0, 1, 0, 7 } : new byte[4];
                inMessage = new DeviceProtocolMessage(12, entry);
            }

            public void SendWriteWithResponse(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0)
            {
                throw new System.NotSupportedException();
            }

            public void SendWrite(IDeviceProtocolMessage outMessage)
            {
                throw new System.NotSupportedException();
            }

            public bool GetParameterDefinitionById(ushort id, out IParameterDefinition definition)
            {
                throw new System.NotSupportedException();
            }

            public bool GetParameterDefinitionByIndex(ushort index, out IParameterDefinition definition, byte slot = 0)
            {
                definition = null;
                return index == 7;
            }

            public bool GetParameterDefinitionByDefinitionIndex(ushort index, out IParameterDefinition definition, byte slot = 0)
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
