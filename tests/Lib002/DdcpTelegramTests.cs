using System.Collections.Generic;
using App;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.DDCP;
using Xunit;

namespace Tests
{
    public class DdcpTelegramTests
    {
        private class Channel : IMessageChannel
        {
            public readonly List<byte[]> Sent = new List<byte[]>();

            public bool Loop = true;

            public event DataReceived DataReceived;

            public string Name => "test";

            public string ShortName => "test";

            public void Transmit(byte[] message)
            {
                Sent.Add(message);
                if (Loop)
                {
                    Receive(message);
                }
            }

            public void Receive(byte[] data)
            {
                DataReceived(this, data);
            }
        }

        [Fact]
        public void TelegramIsSentWithItsChecksumAndReadBack()
        {
            var channel = new Channel();
            var protocol = new AsyncProtocol(channel, new NullLogger());
            IDDCPTelegram received = null;
            protocol.TelegramReceived += (sender, telegram) => received = telegram;

            protocol.Transmit(new Telegram(new byte[10]) { Length = 10, MessageType = 7, MessageData = new byte[] { 1, 2, 4, 8 } });

            Assert.NotNull(received);
            Assert.Equal(7, received.MessageType);
            Assert.Equal(new byte[] { 1, 2, 4, 8 }, received.MessageData);
            Assert.Equal(1 ^ 2 ^ 4 ^ 8, received.Crc);
        }

        [Fact]
        public void CorruptTelegramIsDroppedAndTheLastOneResent()
        {
            var channel = new Channel();
            var protocol = new AsyncProtocol(channel, new NullLogger());
            var received = new List<IDDCPTelegram>();
            protocol.TelegramReceived += (sender, telegram) => received.Add(telegram);
            protocol.Transmit(new Telegram(new byte[10]) { Length = 10, MessageType = 7, MessageData = new byte[] { 1, 2, 4, 8 } });
            byte[] corrupt = (byte[])channel.Sent[0].Clone();
            corrupt[6] ^= 0x40;
            channel.Loop = false;

            channel.Receive(corrupt);

            Assert.Single(received);
            Assert.Equal(2, channel.Sent.Count);
            Assert.Equal(channel.Sent[0], channel.Sent[1]);
        }
    }
}
