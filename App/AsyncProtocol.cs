/*
 * Turns raw chunks from a message channel into whole telegrams and raises TelegramReceived for
 * each one. It can also send telegrams and resend the last one on request. Incoming bytes gather
 * in _buffer under _bufferlock until the telegram's Length field is reached. When CRC checking is
 * on, a bad CRC, or a one-byte echo of 33 carrying the last sent RequestId, triggers a resend
 * instead of the event. Transmit clears pending bytes and the attempt count before sending.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.DDCP;

namespace App
{
    public class AsyncProtocol : IDDCPAsyncProtocol, IDisposable
    {
        private readonly ILogger log;
        private readonly bool useCrc;
        private readonly bool isEncoded;
        private IMessageChannel _layer1;
        /// <summary>
        /// Holds the bytes of a partly received telegram; null when nothing is pending.
        /// </summary>
        private byte[] _buffer;
        private IDDCPTelegram _lastTransmittedTelegram;
        /// <summary>
        /// Counts resends made for _lastTransmittedTelegram; each Transmit resets it to 0, and
        /// maxTransmitAttempts caps it.
        /// </summary>
        private int _currentTransmitAttempt;
        private readonly object _bufferlock = new object();
        public AsyncProtocol(IMessageChannel layer1, ILogger log, bool useCrc = true, bool isEncoded = true)
        {
            this.log = log;
            this.useCrc = useCrc;
            this.isEncoded = isEncoded;
            _layer1 = layer1;
            _layer1.DataReceived += LayerOneDataReceived;
        }
        private void LayerOneDataReceived(IMessageChannel channel, byte[] data)
        {
            // With no subscriber, the chunk is dropped without being buffered.
            if (TelegramReceived == null) { return; }
            Telegram telegram;
            lock (_bufferlock)
            {
                _buffer = _buffer == null ? data : EndianBitConverter.ConcatBytes(new[] { _buffer, data });
                telegram = new Telegram(_buffer, isEncoded: this.isEncoded);
                // Waits for more data: a first 4-byte chunk whose Length field says 10 stays
                // buffered, and a following 6-byte chunk completes it. Bytes past Length are
                // dropped along with the buffer.
                if (telegram.Length > _buffer.Length) { return; }
                _buffer = null;
            }

            log.DebugWithFormat("telegramm rx: {0}", telegram.RequestId);
            if (this.useCrc)
            {
                // Message types 4 and 5 skip the CRC check and go straight to the event.
                if (telegram.MessageType == 4 || telegram.MessageType == 5) { }
                else if (telegram.Crc != telegram.CalculateCrc())
                {
                    //damaged/wrong telegram data received (and because request_id cannot be trusted)
                    log.ErrorWithFormat("received telegram crc invalid - trigger transmit attempt", new object[] { });
                    transmitOwnTelegramAgain();
                    return;
                }
                else if (telegram.MessageData.Length == 1)
                {
                    // A one-byte payload of 33 whose RequestId matches the last sent telegram is
                    // taken as a request to resend, not as a reply, so subscribers never see it.
                    if (telegram.MessageData[0] == 33)
                    { //minimal echo data
                        if (_lastTransmittedTelegram != null && telegram.RequestId == _lastTransmittedTelegram.RequestId)
                        {
                            //trigger transmit next attempt
                            transmitOwnTelegramAgain();
                            return;
                        }
                    }
                }
            }

            TelegramReceived(this, telegram);
        }
        private void transmitOwnTelegramAgain()
        {
            // Up to 5 resends follow the first send. Once the count reaches 5, further bad or echo
            // telegrams are dropped without any resend.
            if (_lastTransmittedTelegram != null && _currentTransmitAttempt < maxTransmitAttempts)
            {
                log.DebugWithFormat("telegramm tx ({0})", _lastTransmittedTelegram.RequestId);
                _layer1.Transmit(_lastTransmittedTelegram.AsBinary);
                    _currentTransmitAttempt++;
            }
        }

        public event TelegramReceived TelegramReceived;
        public void Transmit(IDDCPTelegram telegram)
        {
            log.DebugWithFormat("telegramm tx request: {0}", telegram.RequestId);
            if (this.useCrc)
            {
                // The CRC is written into the telegram before it is stored as
                // _lastTransmittedTelegram, so resends carry it too.
                telegram.Crc = telegram.CalculateCrc();
            }
            lock (_bufferlock)
            {
                // Partial bytes from an earlier exchange are discarded so they cannot end up in
                // front of the reply.
                _buffer = null;
            }
            _currentTransmitAttempt = 0;
            _lastTransmittedTelegram = telegram;
            _layer1.Transmit(telegram.AsBinary);
        }

        public void Dispose()
        {
            // A second call finds _layer1 null and does nothing.
            if (_layer1 == null) { return; }
            _layer1.DataReceived -= LayerOneDataReceived;
            _layer1 = null;
        }

        private const int maxTransmitAttempts = 5;
    }
}
