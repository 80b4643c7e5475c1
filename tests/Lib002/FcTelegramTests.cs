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

        private class Bus : IBusDeviceSelector
        {
            public int DeviceId => 1;
        }

        /// <summary>
        /// Answers every parameter request with an error reply.
        /// </summary>
        private class FailingDrive : IFcProtocol
        {
            public IParameterResponseBlock ExecuteParameterCommand(IParameterCommandBlock telegram, int timeoutInMs = 0)
            {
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
