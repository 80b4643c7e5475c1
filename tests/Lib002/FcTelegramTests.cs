using System;
using System.Collections.Generic;
using System.Linq;
using App;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.FC.FileSystem;
using GARDEZO.Core.Transport.FC.Parameter;
using GARDEZO.Core.Transport.FC.Protocol;
using GARDEZO.Core.Variable;
using Xunit;

namespace Tests
{
    public class FcTelegramTests
    {
        [Fact]
        public void ParameterRequestIsBuiltCheckedAndParsedBack()
        {
            var request = new ParameterCommandTelegram(1234, ParameterAttribute.Name, CommandProcessId.ReadAccess, 5);
            request.UpdateChecksum();
            byte[] line = request.BinaryData;

            byte bcc = line.Take(line.Length - 1).Aggregate((byte)0, (a, b) => (byte)(a ^ b));
            Assert.Equal(bcc, line[line.Length - 1]);
            var back = new ParameterResponseTelegram(line);
            Assert.True(back.IsValid);
            Assert.Equal(1234, back.ParameterIndex);
            Assert.Equal((byte)ParameterAttribute.Name, back.SubIndex);

            line[4] ^= 0x01;
            Assert.False(new ParameterResponseTelegram(line).IsValid);
        }

        [Fact]
        public void ErrorReplyIsReportedWithItsFault()
        {
            var service = new FcParameterService(new FailingDrive(), new Bus(), new NullLogger());

            IFcReturn result = service.ReadParameterValue(new ParameterDescriptor
            {
                ParameterNumber = 102, DataType = (byte)FcDataType.UInt16
            });

            Assert.False(result.Ok);
            Assert.Equal(ParameterResponse.Error, result.Response);
            Assert.Equal(ErrorCode.WrongDataType, result.Error);
        }

        [Fact]
        public void TextIsWrittenFromItsString()
        {
            var drive = new FailingDrive();
            var service = new FcParameterService(drive, new Bus(), new NullLogger());

            service.WriteParameterValue(new ParameterDescriptor
            {
                ParameterNumber = 1503, DataType = (byte)FcDataType.Text
            }, "abc");

            Assert.Equal("abc", new ParameterResponseTelegram(drive.Sent).StringValue);
        }

        [Fact]
        public void LegacyReplySplitOverTwoChunksIsReadWhole()
        {
            var service = new FcParameterService(new FcProtocol(new SplittingChannel(), new NullLogger()), new Bus(), new NullLogger());

            IFcReturn result = service.ReadParameterValue(new ParameterDescriptor
            {
                ParameterNumber = 5000, DataType = (byte)FcDataType.UInt32
            });

            Assert.True(result.Ok);
            Assert.Equal("42", result.Value);
        }

        /// <summary>
        /// Answers a legacy read with the request header plus one value block, sent in two chunks.
        /// </summary>
        private class SplittingChannel : IMessageChannel
        {
            public event DataReceived DataReceived;

            public string Name => "split";

            public string ShortName => "split";

            public void Transmit(byte[] message)
            {
                var reply = message.Take(message.Length - 1).Concat(new byte[] { (byte)FcDataType.UInt32, 1, 0, 0, 0, 42 }).ToList();
                reply[1] = (byte)(reply.Count - 1);
                reply.Add(reply.Aggregate((byte)0, (a, b) => (byte)(a ^ b)));
                DataReceived(this, reply.Take(10).ToArray());
                DataReceived(this, reply.Skip(10).ToArray());
            }
        }

        private class Bus : IBusDeviceSelector
        {
            public int DeviceId => 1;
        }

        /// <summary>
        /// Answers every parameter request with an error reply.
        /// </summary>
        private class FailingDrive : IFcProtocol
        {
            public byte[] Sent;

            public IParameterResponseBlock ExecuteParameterCommand(IParameterCommandBlock telegram, int timeoutInMs = 0)
            {
                Sent = telegram.BinaryData;
                var reply = new ParameterResponseTelegram(telegram.BinaryData);
                reply.Response = ParameterResponse.Error;
                reply.FaultReport = ErrorCode.WrongDataType;
                reply.UpdateChecksum();
                return reply;
            }

            public ILegacyParameterTelegram ExecuteParameterCommand(ILegacyParameterTelegram telegram, int timeoutInMs = 0)
            {
                throw new NotSupportedException();
            }

            public byte GetRequestRef() => 1;

            public IList<IFileBlock> ExecuteBinaryCommand(IFileSystemBlock telegram, byte noOfTelegramsInBurst = 10, int timeoutInMs = 0)
            {
                throw new NotSupportedException();
            }

            public void Dispose()
            {
            }
        }
    }
}
