using System;
using System.Collections.Generic;
using App;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using Xunit;

namespace Tests
{
    public class DdcpClientTests
    {
        private class Drive : IDDCPSyncProtocol
        {
            public readonly List<IDDCPTelegram> Requests = new List<IDDCPTelegram>();
            public readonly Queue<byte[]> Replies = new Queue<byte[]>();

            public IDDCPTelegram SendAndReceive(IDDCPTelegram telegram, int timeout = 0)
            {
                Requests.Add(telegram);
                byte[] data = Replies.Dequeue();
                return new Telegram(null, 0, 6 + data.Length)
                {
                    Length = (ushort)(6 + data.Length),
                    MessageType = telegram.MessageType,
                    MessageData = data
                };
            }

            public Version GetDdcpVersion()
            {
                return new Version(1, 0);
            }
        }

        [Fact]
        public void ValuesOfSeveralParametersAreReadFromOneReply()
        {
            var drive = new Drive();
            // length, error, data type, then the value: a 2-byte and a 1-byte value
            drive.Replies.Enqueue(new byte[] { 2, 0, 6, 0x12, 0x34, 1, 0, 5, 0x07 });
            var client = new DdcpClient(drive, new DataCacheFactory(new NullLogger()));

            IList<IParameterReadResponse> values = client.ReadParameterValues(new List<IFcReference>
            {
                new ParameterReference(102, 0), new ParameterReference(1503, 2)
            });

            Assert.Equal(2, values.Count);
            Assert.Equal(new byte[] { 0x12, 0x34 }, values[0].MessageData);
            Assert.Equal(new byte[] { 0x07 }, values[1].MessageData);
            Assert.Equal(8, drive.Requests[0].MessageData.Length);
        }

        [Fact]
        public void StaticAttributesAreAskedForOnceAndAnErrorIsAskedForAgain()
        {
            var drive = new Drive();
            // parameter 1: no error, data type 6, format, setups, scale, array length 1, no flags;
            // parameter 2: error 3
            drive.Replies.Enqueue(new byte[] { 0, 6, 0, 1, 0, 1, 0, 3 });
            drive.Replies.Enqueue(new byte[] { 3 });
            var client = new DdcpClient(drive, new DataCacheFactory(new NullLogger()));
            var references = new List<IParameterReference> { new ParameterReference(1), new ParameterReference(2) };

            IList<IStaticParameterAttributes> first = client.GetStaticParameterAttributesFromCache(references);
            IList<IStaticParameterAttributes> second = client.GetStaticParameterAttributesFromCache(references);

            Assert.Equal(ParameterError.NoError, first[0].Error);
            Assert.Equal(1, first[0].ArrayLength);
            Assert.Null(first[1]);
            Assert.Same(first[0], second[0]);
            Assert.Equal(2, drive.Requests.Count);
            Assert.Equal(2, drive.Requests[1].MessageData.Length);
        }
    }
}
