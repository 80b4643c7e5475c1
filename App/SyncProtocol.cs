/*
 * Builds a blocking request/response call on top of an asynchronous telegram protocol.
 * SendAndReceive records the sent telegram as the expected one, transmits it and waits on
 * _waitEvent. OnTelegramReceived, called from the async side, stores the first telegram with the
 * same RequestId and MessageType and signals the event. The lock allows only one request to be
 * outstanding at a time.
 */
using System;
using System.Threading;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.DDCP;

namespace App
{
    public class SyncProtocol : IDDCPSyncProtocol
    {
        private Version _ddcpVersion = null;
        private const int _defaultTimeout = 6000;
        private readonly IDDCPAsyncProtocol _asyncProtocol;
        private readonly bool useCrc;
        private readonly int timeout;
        private IDDCPTelegram _response;
        private IDDCPTelegram _expectedResponse;
        private readonly ManualResetEvent _waitEvent;
        private readonly object _lock = new object();
        public SyncProtocol(IDDCPAsyncProtocol asyncProtocol, int timeout = 0, bool useCrc = true)
        {
            // 0 selects the 6000 ms default.
            this.timeout = timeout != 0 ? timeout : SyncProtocol._defaultTimeout;
            _asyncProtocol = asyncProtocol;
            this.useCrc = useCrc;
            _waitEvent = new ManualResetEvent(initialState: false);
            _asyncProtocol.TelegramReceived += new TelegramReceived(OnTelegramReceived);
        }
        private void OnTelegramReceived(IDDCPAsyncProtocol asyncProtocol, IDDCPTelegram ddcpTelegram)
        {
            // Replies are matched on RequestId and MessageType, so a reply must carry the
            // request's type. Anything else, or any telegram arriving while no request is pending,
            // is ignored.
            if (_expectedResponse == null || _expectedResponse.RequestId != ddcpTelegram.RequestId || _expectedResponse.MessageType != ddcpTelegram.MessageType) { return; }
            _response = ddcpTelegram;
            _expectedResponse = null;
            _waitEvent.Set();
        }

        public IDDCPTelegram SendAndReceive(IDDCPTelegram telegram, int timeout = 0)
        {
            lock (this._lock)
            {
                try
                {
                    if (timeout == 0) { timeout = this.timeout; }
                    _response = null;
                    _waitEvent.Reset();
                    _expectedResponse = telegram;
                    _asyncProtocol.Transmit(telegram);
                    // The result of WaitOne is not checked; if _response is still null afterwards,
                    // no matching reply arrived within timeout milliseconds.
                    _waitEvent.WaitOne(timeout);
                    if (_response == null)
                    {
                        throw new TimeoutException("Timeout waiting for response telegram");
                    }
                    return _response;
                }
                finally { _expectedResponse = null; _waitEvent.Reset(); }
            }
        }

        public Version GetDdcpVersion()
        {
            // The version is fetched once and cached. A timeout throws before anything is cached,
            // so a later call tries again.
            if (_ddcpVersion != null) { return _ddcpVersion; }
            // A six-byte, header-only request of message type 51.
            Telegram versionRequestTelegram = new Telegram(null, 0, 6) { Length = 6, MessageType = 51 };
            IDDCPTelegram receivedTelegram = SendAndReceive(versionRequestTelegram);
            // A reply with Length under 12 gives version 0.0.0. Otherwise three 32-bit values at
            // data offsets 0, 4 and 8 become major, minor and build, read with useCrc passed to
            // ReadInt32.
            _ddcpVersion = receivedTelegram.Length < 12 ?
                new Version(0, 0, 0) : new Version(EndianBitConverter.ReadInt32(receivedTelegram.MessageData, 0, this.useCrc), EndianBitConverter.ReadInt32(receivedTelegram.MessageData, 4, this.useCrc), EndianBitConverter.ReadInt32(receivedTelegram.MessageData, 8, this.useCrc));
            return _ddcpVersion;
        }
    }
}
