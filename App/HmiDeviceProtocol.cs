/*
 * Runs a framed, acknowledged link protocol over an IMessageChannel using two background tasks and
 * a periodic timer. Bytes from the channel's DataReceived event are queued, and ReceiveWorker
 * collects them into a buffer. MessageFramer cuts that buffer into frames, and ProcessFrame
 * handles each one: it answers with control frames, checks sequence numbers and raises
 * DataReceived once Reassemble returns a whole message. Outgoing messages are accepted only while
 * the status is Rising. TransmitWorker splits them into fragments and sends each one, resending
 * until it is acknowledged or the retries run out. OnTimer advances the elapsed-time fields that
 * the loops compare against timeouts. Connect or BeginSession starts the tasks and timer, and
 * Dispose stops them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Util.Extensions;

namespace App
{
    /// <summary>
    ///     HMI protokol pro komunikaci s GM.
    /// </summary>
    public class HmiDeviceProtocol : IAsyncDeviceProtocol, IDisposable
    {
        #region Constants
        /// <summary>
        ///     Maximální doba čekání na stav.
        /// </summary>
        private const int StateWaitTimeout = 10000;

        /// <summary>
        ///     Prodleva smyček vláken.
        /// </summary>
        private readonly int _delay;
        #endregion

        #region Private members
        /// <summary>
        ///     Typ protokolu.
        /// </summary>
        private readonly ProtocolMode _mode;

        /// <summary>
        ///     Pomocný objekt pro operace v další vrstvě.
        /// </summary>
        private readonly ICurrentTask _currentTask;

        /// <summary>
        /// Pomocný objekt pro logování. 
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Nečeká na potvrzení odeslaného bloku.
        /// </summary>
        private readonly bool _skipAcknowledge;

        /// <summary>
        ///     Konfigurace protokolu.
        /// </summary>
        private readonly ProtocolDefaults _config;
        
        /// <summary>
        /// Pomocný objekt pro pokomunikaci dle formátu GM.
        /// </summary>
        private readonly MessageFramer _framer;
        #endregion

        #region Private variables
        /// <summary>
        /// Set once BeginSession has started both workers and the timer, so later calls only change
        /// the status.
        /// </summary>
        private bool _started;

        /// <summary>
        /// Ukončujeme činnost.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Backing field of FramingState; the setter also reconfigures the framer, so code should
        /// assign the property, not this field.
        /// </summary>
        private ToggleState _framingState;

        /// <summary>
        ///     Počet opakování odeslání.
        /// </summary>
        private byte _retryCounter;

        /// <summary>
        /// Přijata data z kanálu.
        /// </summary>
        private bool _dataArrived;

        /// <summary>
        /// Potvrzení od přijímače.
        /// </summary>
        private bool _acknowledged;

        /// <summary>
        /// Jaka etapa komunikace.
        /// </summary>
        private WorkerStep _receiveStep;

        /// <summary>
        /// Poslední etapa komunikace
        /// </summary>
        private WorkerStep _transmitStep;

        /// <summary>
        ///     Stav protokolu.
        /// </summary>
        private AlarmKind _lastFrameKind;

        /// <summary>
        /// Čas od posledního přijatého bloku.
        /// </summary>
        private uint _silenceTime;

        /// <summary>
        ///     Čas od posledního přijatého bloku pro obnovu spojení.
        /// </summary>
        private uint _keepAliveTime;

        /// <summary>
        /// Čas čekání na potvrzení.
        /// </summary>
        private uint _ackWaitTime;

        /// <summary>
        /// Čas čekání na stav.
        /// </summary>
        private uint _stateWaitTime;

        /// <summary>
        /// Poslední pořadové číslo bloku.
        /// </summary>
        private int _lastSequence;

        /// <summary>
        /// Příznak prvního odeslání
        /// </summary>
        private bool _firstAckPending;

        /// <summary>
        ///     Status protokolu.
        /// </summary>
        private Trend _status;

        /// <summary>
        ///     Kanál, na kterém probíhá komunikace.
        /// </summary>
        private IMessageChannel _channel;

        /// <summary>
        /// Cleared only while WaitForHandshake runs. During that time SendControl sends no NAKs and
        /// only the first ACK, and TransmitWorker does not wait for acknowledgements.
        /// </summary>
        private bool _acknowledgeEnabled = true;

        /// <summary>
        /// Raw bytes not yet cut into frames. It is owned by ReceiveWorker and passed by ref to
        /// ExtractFrame, which may replace the list.
        /// </summary>
        private List<byte> _receiveBuffer = new List<byte>();
        #endregion

        #region Private read-only variables

        /// <summary>
        /// Blocks that passed the checksum and sequence checks. They are collected until a
        /// SensorFault frame makes ProcessFrame call Reassemble over this list.
        /// </summary>
        private readonly List<byte[]> _receivedBlocks = new List<byte[]>();

        /// <summary>
        /// Fronta přijatých dat.
        /// </summary>
        private readonly SynchronizedQueue<byte[]> _receiveQueue = new SynchronizedQueue<byte[]>();

        /// <summary>
        /// QueueMessage enqueues into ReadBuffer and TransmitWorker dequeues from WriteBuffer.
        /// Newly queued messages reach the worker only after it calls Swap on finding WriteBuffer
        /// empty.
        /// </summary>
        private readonly DoubleBufferedQueue2<HmiProtocolMessage> _transmitQueue =
            new DoubleBufferedQueue2<HmiProtocolMessage>();
        /// <summary>
        /// Created in the constructor, started by BeginSession, and aborted and disposed by
        /// Dispose.
        /// </summary>
        private readonly ITask _receiveTask;
        private readonly ITask _transmitTask;

        /// <summary>
        /// Timer period. Each tick adds it to the elapsed-time fields, so those fields grow in
        /// steps of this value.
        /// </summary>
        private readonly uint _pollInterval;

        /// <summary>
        /// Pro statistická data
        /// </summary>
        private readonly uint[] _counters = new uint[14];

        /// <summary>
        /// Zámek pro odesílání.
        /// </summary>
        private readonly object _sendLock = new object();
        #endregion

        #region Private underlying fields

        /// <summary>
        /// Přijatý úsek dat.
        /// </summary>
        private byte[] _receivedChunk;

        /// <summary>
        /// Fragment currently being sent; it is kept here so that retries resend exactly the same
        /// bytes.
        /// </summary>
        private byte[] _transmitFrame;

        /// <summary>
        /// Prijaté data
        /// </summary>
        private HmiProtocolMessage _receiveMessage;

        /// <summary>
        /// Odesílaná zpráva.
        /// </summary>
        private HmiProtocolMessage _transmitMessage;

        /// <summary>
        /// Its callback is OnTimer, which drives every timeout in the class; Dispose sets it to
        /// null.
        /// </summary>
        private ITimer _timer;

        /// <summary>
        /// Ignorovat zpravy.
        /// </summary>
        private bool _ignoreNextData;

        /// <summary>
        /// Bylo již znovu navázáváno spojení
        /// </summary>
        private bool _sequenceSynchronized;
        #endregion

        #region Events
        /// <summary>
        ///     Obsluha přijatých zpráv.
        /// </summary>
        private ProtocolDataReceived _dataReceived;
        #endregion
        
        #region Enums
        /// <summary>
        /// Step values are shared by both workers. ReceiveWorker uses only Handshake, meaning data
        /// is pending. TransmitWorker moves between Idle, Streaming and AwaitingAck. Idle is the
        /// first member, so both step fields start in it.
        /// </summary>
        private enum WorkerStep
        {
            Idle,
            Handshake,
            Streaming,
            AwaitingAck

        }


        #endregion

        #region Constructor, Destructor
        /// <summary>
        ///     Konstruktor.
        /// </summary>
        /// <param name="channel">Kanál, na kterém je protokol zapojen dle konstruktoru.</param>
        /// <param name="mode">Typ protokolu.</param>
        /// <param name="taskFactory">Tovární třída na úlohy.</param>
        /// <param name="currentTask">Aktuální úloha.</param>
        /// <param name="logger">Logovací třída aplikace.</param>
        /// <param name="timer">Časovač.</param>
        /// <param name="config">Konfiguračn data.</param>
        public HmiDeviceProtocol(IMessageChannel channel,
            ProtocolMode mode, ITaskFactory taskFactory,
            ICurrentTask currentTask, ITimer timer, ILogger logger,
            ProtocolDefaults config = null)
        {
            _mode = mode;
            _currentTask = currentTask;
            _logger = logger;
            // zapojit kanal        
            _channel = channel;
            // The handler is attached before the workers start, so chunks arriving early wait in
            // _receiveQueue until BeginSession runs.
            _channel.DataReceived += OnChannelDataReceived;

            // A null config falls back to a default ProtocolDefaults instance.
            _config = config ?? new ProtocolDefaults();

            _pollInterval = _config.PollIntervalMs;
            // This value is the pause passed to every Delay call in the worker and wait loops.
            _delay = (int) _config.MaxConcurrentRequests;
            _framer = new MessageFramer(_config.SendBufferSize);

            // Polled and Monitor wait for acknowledgements unless RetryCount is 0. Spontaneous
            // never waits and uses Off framing, which turns sequencing on. Listening keeps
            // acknowledgement waiting and uses On framing. Polled and Monitor do not call the
            // FramingState setter here.
            switch (mode)
            {
                case ProtocolMode.Polled:
                case ProtocolMode.Monitor:
                    _skipAcknowledge = _config.RetryCount == 0;
                    break;
                case ProtocolMode.Spontaneous:
                    _skipAcknowledge = true;
                    FramingState = ToggleState.Off;
                    break;
                case ProtocolMode.Listening:
                    FramingState = ToggleState.On;
                    break;
            }

            // Task names use a channel name of at most 15 characters; a longer short name is
            // replaced by a 15-character substring of channel.Name.
            string shortName = channel.ShortName;
            if (shortName.Length>15)
                shortName = channel.Name.Substring(channel.ShortName.Length-15, 15);

            _receiveTask = taskFactory.Create(
                $"Submit_{shortName}");
            _transmitTask = taskFactory.Create(
                $"Transmit_{shortName}");
            _timer = timer;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Starts with status Flat, so TransmitWorker first takes its reopening path before it
        /// streams anything.
        /// </summary>
        public void Connect()
        {
            BeginSession(Trend.Flat);
        }

        /// <summary>
        ///     Otevreni komunikace
        /// </summary>
        public void BeginSession(Trend status)
        {
            // Tasks and timer are started only once. The timer is given _pollInterval and 0 and
            // gets OnTimer as its callback just before it starts.
            if (!_started)
            {
                _receiveTask.Run(ReceiveWorker);
                _transmitTask.Run(TransmitWorker);
                _timer.Callback = OnTimer;
                bool started = _timer.Start((int) _pollInterval, 0);
                _started = true;
            }

            // The status is applied on every call, so calling BeginSession again with Flat makes
            // TransmitWorker reopen the link.
            _status = status;
        }

        /// <summary>
        ///     Zavření komunikace.
        /// </summary>
        public void Dispose()
        {
            // Set first so that every worker and wait loop leaves at its next check of _disposed.
            _disposed = true;

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            if (_channel != null)
            {
                // Unsubscribing stops new chunks from entering _receiveQueue once the channel is
                // released.
                _channel.DataReceived -= OnChannelDataReceived;
                _channel = null;
            }
            if (_receiveTask != null)
            {
                _receiveTask.Abort();
                _receiveTask.Dispose();
            }
            if (_transmitTask != null)
            {
                _transmitTask.Abort();
                _transmitTask.Dispose();
            }
        }

        /// <summary>
        ///     Obsluha přijatých dat.
        /// </summary>
        public event ProtocolDataReceived DataReceived
        {
            // Lock-free add: the delegate is combined from the value last read and stored only if
            // the field still holds that value; otherwise the loop retries with the newer value.
            add
            {
                ProtocolDataReceived current = _dataReceived;
                ProtocolDataReceived original;
                do
                {
                    original = current;
                    ProtocolDataReceived combined =
                        (ProtocolDataReceived) Delegate.Combine(original, value);
                    current =
                        System.Threading.Interlocked.CompareExchange(ref _dataReceived, combined,
                            original);
                } while (current != original);
            }
            // Same compare-and-retry loop as add, but it removes the handler from the current
            // list.
            remove
            {
                ProtocolDataReceived current = _dataReceived;
                ProtocolDataReceived original;
                do
                {
                    original = current;
                    ProtocolDataReceived combined =
                        (ProtocolDataReceived) Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _dataReceived,
                        combined, original);
                } while (current != original);
            }
        }

        /// <summary>
        ///     Stav protokolu.
        /// </summary>
        public ProtocolState State 
            => _status == Trend.Rising ? ProtocolState.Connected : ProtocolState.Disconnected;

        /// <summary>
        ///     Odeslání zprávy Čtení
        /// </summary>
        /// <param name="outMessage">Zpráva</param>
        public void SendRead(IDeviceProtocolMessage outMessage)
        {
            // Copies Data and Object into a new READ message; QueueMessage checks length and
            // status and may throw.
            QueueMessage(new HmiProtocolMessage
            {
                Data = outMessage.Data,
                Object = outMessage.Object,
                Type = MessageType.READ
            });
        }

        /// <summary>
        ///     Odeslání zprávy Zápis s odpovědí
        /// </summary>
        /// <param name="outMessage">Zpráva</param>
        public void SendWriteWithResponse(IDeviceProtocolMessage outMessage)
        {
            // Same as SendRead but the message is typed WRITE_WITH_ANSWER.
            QueueMessage(new HmiProtocolMessage
            {
                Data = outMessage.Data,
                Object = outMessage.Object,
                Type = MessageType.WRITE_WITH_ANSWER
            });
        }

        /// <summary>
        ///     Odeslání zprávy Zápis bez odpovědi
        /// </summary>
        /// <param name="outMessage">Zpráva</param>
        public void SendWrite(IDeviceProtocolMessage outMessage)
        {
            // Same as SendRead but the message is typed WRITE.
            QueueMessage(new HmiProtocolMessage
            {
                Data = outMessage.Data,
                Object = outMessage.Object,
                Type = MessageType.WRITE
            });
        }

        /// <summary>
        ///     Odeslání zprávy.
        /// </summary>
        /// <param name="message">Zpráva</param>
        public void SendMessage(IHmiProtocolMessage message)
        {
            // The interface's Type is cast numerically to MessageType, so its values must match
            // MessageType's.
            QueueMessage(new HmiProtocolMessage
            {
                Data = message.Data,
                Object = message.Object,
                Type = (MessageType) message.Type
            });
        }

        /// <summary>
        /// Statistické informace pro komunikační protokol.
        /// </summary>
        /// <param name="index">Pro statistická data</param>
        /// <returns></returns>
        public uint GetCounter(CounterIndex index)
        {
            // CounterIndex has 14 members in the same order as the indices used in this class,
            // matching the 14-element array.
            return _counters[(int) index];
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Čekání na navázání spojení
        /// </summary>
        /// <param name="timeout">Časový limit čekání</param>
        /// <returns>Všechno OK</returns>
        private int WaitForHandshake(int timeout)
        {
            // OnTimer adds _pollInterval to this on every tick, including when RetryCount is 0.
            // With a 100 ms interval and a 10000 timeout, the wait gives up after 100 ticks. The
            // method returns 3 on timeout and 2 otherwise.
            _stateWaitTime = 0;
            // Unless framing is already On, it waits for the peer to send an Undervoltage or
            // Overcurrent frame (ProcessFrame records it in _lastFrameKind) and adopts Off or On
            // framing to match. After Dispose the loop ends with framing unchanged.
            if (FramingState != ToggleState.On)
            {
                _lastFrameKind = AlarmKind.None;
                do
                {
                    if (_stateWaitTime >= timeout)
                        return 3;
                    _currentTask.Delay(_delay);
                } while (_lastFrameKind != AlarmKind.Undervoltage
                         && _lastFrameKind != AlarmKind.Overcurrent && !_disposed);

                switch (_lastFrameKind)
                {
                    case AlarmKind.Undervoltage:
                        FramingState = ToggleState.Off;
                        break;
                    case AlarmKind.Overcurrent:
                        FramingState = ToggleState.On;
                        break;
                }
            }

            // Clears the acknowledgement state. With _acknowledgeEnabled false, SendControl sends
            // only the single ACK allowed by _firstAckPending and no NAKs.
            _lastFrameKind = AlarmKind.None;
            _acknowledged = false;
            _firstAckPending = true;
            _acknowledgeEnabled = false;
            // Sends this side's control frame for the chosen framing: Undervoltage for Off and
            // Overcurrent for On.
            switch (FramingState)
            {
                case ToggleState.Off:
                    _logger.Debug($" c172.exe ");
                    SendControl(AlarmKind.Undervoltage); //Zapojení spojení
                    break;
                case ToggleState.On:
                    _logger.Debug($" c172.exe ");
                    SendControl(AlarmKind.Overcurrent); //Zapojení spojení
                    break;
            }

            // Waits for ProcessFrame to set _acknowledged on an Overheat frame.
            // _acknowledgeEnabled is restored on both exits, and disposal also ends the wait with
            // result 2.
            while (true)
            {
                if (_stateWaitTime >= timeout)
                {
                    _acknowledgeEnabled = true;
                    return 3;
                }
                _currentTask.Delay(_delay);
                if (_acknowledged || _disposed)
                    break;
            }

            _acknowledgeEnabled = true;
            return 2;
        }

        /// <summary>
        /// Timer callback that only advances counters and sends keep-alive control frames; it never
        /// touches the queues.
        /// </summary>
        private void OnTimer(object state)
        {
            // HMI kontroluje spojení
            if (_config.RetryCount == 0)
            {
                // With RetryCount 0 only the state wait advances, so the silence and keep-alive
                // checks below never run and the timer never drops the status to Flat.
                _stateWaitTime += _pollInterval;
                return;
            }

            // These advance in every status. The keep-alive time advances only while Rising, and
            // any recognised frame in ProcessFrame resets both it and the silence time.
            _silenceTime += _pollInterval;
            _stateWaitTime += _pollInterval;
            _ackWaitTime += _pollInterval;
            if (_status != Trend.Rising)
                return;

            _keepAliveTime += _pollInterval;

            // zjistíme jestli se nemusí rozpojit, protože GM nepřijímá po dobu dvojnásobku limitu CommandTimeout odpověď
            if (_keepAliveTime >= _config.ResponseTimeoutMs*
                _config.RetryCount*2)
            {
                _keepAliveTime = 0;
                switch (FramingState)
                {
                    case ToggleState.Off:
                        SendControl(AlarmKind.Undervoltage); 
                        break;
                    case ToggleState.On:
                        SendControl(AlarmKind.Overcurrent); 
                        break;
                }
            }
            // The silence limit is that value plus one response timeout, so 7000 in the same
            // example. Past it the status becomes Flat, and clearing _sequenceSynchronized makes
            // CheckSequence accept the next data block as a new starting point.
            if (_silenceTime < _config.ResponseTimeoutMs*
                _config.RetryCount*2 + _config.ResponseTimeoutMs)
                return;
            _status = Trend.Flat;
            _sequenceSynchronized = false; //Navazování spojení
            return;
        }

        /// <summary>
        ///     Odesílací vlákno.
        /// </summary>
        /// <param name="cancellation">Příznak ukončení.</param>
        private void TransmitWorker(CancellationToken cancellation)
        {
            // Runs until disposal or cancellation. Each pass handles reopening first and then acts
            // on _transmitStep.
            while (!_disposed && !cancellation.IsCancellationRequested)
            {
                // In Flat status the modes other than Polled block until ProcessFrame records any
                // frame and then mark the link Rising. Polled switches to AwaitingAck and performs
                // the handshake itself.
                if (_status == Trend.Flat)
                {
                    _logger.Debug($"Transmit: status is {_status}, reopening channel");

                    if (_mode != ProtocolMode.Polled)
                    {
                        _lastFrameKind = AlarmKind.None;
                        _logger.DebugWithFormat(" - Transmit - Opening channel ({0}) ", ModeNames.Names[_mode]);
                        while (_lastFrameKind == AlarmKind.None && !_disposed)
                        {
                            _currentTask.Delay(_delay);
                        }
                        if (_disposed) return;
                        _logger.Debug("Transmit - Channel opened");
                        _status = Trend.Rising;
                    }
                    else
                    {
                        _transmitStep = WorkerStep.AwaitingAck;
                        _logger.Debug(" - Transmit - Channel is not opened"); 
                    }
                }
                switch (_transmitStep)
                {
                    case WorkerStep.Streaming:
                        // Dequeue returns null when WriteBuffer is empty. Swap then brings forward
                        // the messages queued since the last swap, and the loop pauses before
                        // trying again.
                        _transmitMessage = _transmitQueue.WriteBuffer.Dequeue();
                        if (_transmitMessage == null)
                        {
                            _transmitQueue.Swap();
                            _currentTask.Delay(_delay);
                            continue;
                        }
                        {
                            // Fragments are sent one after another, each waiting for its own
                            // acknowledgement before the next one goes out.
                            foreach (byte[] fragment in _framer.Fragment(_transmitMessage))
                            {
                                _transmitFrame = fragment;

                                // Index 13 is SentBytes and index 2 is Frames. _acknowledged is
                                // cleared before sending so that only an ACK arriving after this
                                // point ends the wait.
                                _counters[13] += (uint) _transmitFrame.Length;
                                _counters[2]++;
                                _acknowledged = false;

                                _channel.Transmit(_transmitFrame);
                                AlarmKind kind = MessageFramer.ClassifyFrame(_transmitFrame);
                                LogBuffer($" Transmit {ConnectionStateLabels.Labels[kind]}", _transmitFrame);

                                // _lastFrameKind is seeded with the sent frame's kind so an
                                // earlier NAK does not force an immediate resend. A NAK
                                // (Overvoltage) or ResponseTimeoutMs without an ACK triggers a
                                // resend. After RetryCount resends the worker moves on without
                                // error: RetryCount 3 means at most four transmissions.
                                if (_acknowledgeEnabled && !_skipAcknowledge) //GM loop
                                {
                                    _ackWaitTime = 0;
                                    _retryCounter = 0;
                                    _lastFrameKind = kind;
                                    while (!_acknowledged && !_disposed)
                                    {
                                        if (_lastFrameKind == AlarmKind.Overvoltage ||
                                            _ackWaitTime >= _config.ResponseTimeoutMs)
                                        {
                                            if (_retryCounter >= _config.RetryCount)
                                                break;
                                            _lastFrameKind = AlarmKind.None;
                                            // Index 8 is Retries; resent bytes are counted again
                                            // in SentBytes.
                                            _counters[8]++;
                                            _counters[13] += (uint) _transmitFrame.Length;
                                            _channel.Transmit(_transmitFrame);
                                            LogBuffer($" Transmit {ConnectionStateLabels.Labels[kind]}", _transmitFrame);
                                            _retryCounter++;
                                            _ackWaitTime = 0;
                                        }
                                        _currentTask.Delay(_delay);
                                    }
                                }
                            }
                            // All fragments are handled; the next pass dequeues the next message.
                            continue;
                        }
                    // Result 2 (acknowledged or disposed) marks the link Rising and starts
                    // streaming after a short pause. On timeout the step stays AwaitingAck and the
                    // handshake runs again on the next pass.
                    case WorkerStep.AwaitingAck:
                        if (WaitForHandshake(StateWaitTimeout) == 2)
                        {
                            _logger.Debug(" - Transmit - No response, trying to disconnect.");
                            _currentTask.Delay(200);
                            _status = Trend.Rising;
                            _transmitStep = WorkerStep.Streaming;
                            continue;
                        }
                        continue;
                    // Initial step: streaming starts once something else has set the status to
                    // Rising.
                    case WorkerStep.Idle:
                        if (_status == Trend.Rising)
                            _transmitStep = WorkerStep.Streaming;
                        else
                            _currentTask.Delay(_delay);
                        continue;
                    // Handshake is not used by this worker, so it only pauses.
                    default:
                        _currentTask.Delay(_delay);
                        continue;
                }
            }
        }

        /// <summary>
        /// Drains queued channel chunks, cuts frames from the accumulated bytes and hands each one
        /// to ProcessFrame.
        /// </summary>
        private void ReceiveWorker(CancellationToken cancellation)
        {
            while (!_disposed && !cancellation.IsCancellationRequested)
            {
                // _dataArrived is set by OnChannelDataReceived and is not reset here, so after the
                // first chunk this worker stays in the Handshake branch.
                if (_dataArrived)
                    _receiveStep = WorkerStep.Handshake;

                switch (_receiveStep)
                {
                    case WorkerStep.Handshake:
                        // Dequeue returns null once the queue is empty, which ends the loop. Empty
                        // chunks are skipped, because continue jumps to the loop condition.
                        do
                        {
                            _receivedChunk = _receiveQueue.Dequeue();
                            if (_receivedChunk == null || _receivedChunk.Length == 0) continue;
                            foreach (byte value in _receivedChunk)
                                _receiveBuffer.Add(value);
                        } while (_receivedChunk != null); // načítání bufferu dokud není prázdný

                        // With nothing buffered it only pauses until the next pass.
                        if (_receiveBuffer.Count == 0)
                        {
                            _currentTask.Delay(_delay);
                            break;
                        }
                        {
                            byte[] frame;
                            // Greater yields a complete frame for ProcessFrame. Less reports an
                            // unusable frame as kind None, which normally sends a NAK. Any other
                            // result processes nothing in this pass and leaves the bytes in the
                            // buffer.
                            OrderResult result = _framer.ExtractFrame(ref _receiveBuffer, out frame);
                            switch (result)
                            {
                                case OrderResult.Less:
                                    ProcessFrame(null, AlarmKind.None);
                                    break;
                                case OrderResult.Greater:
                                    ProcessFrame(frame, MessageFramer.ClassifyFrame(frame));
                                    break;
                            }
                            _currentTask.Delay(_delay);
                        }
                        break;
                    default:
                        _currentTask.Delay(_delay);
                        break;
                }
            }
        }

        /// <summary>
        ///     Kontrola pořadí přijatého bloku
        /// </summary>
        /// <param name="frame">Frame v bytes</param>
        /// <param name="kind">Typ bloku</param>
        /// <returns>Blok je OK</returns>
        private bool CheckSequence(ref byte[] frame, AlarmKind kind)
        {
            // tato část slouží pro realtime stav protokolu: navazování spojení.
            if (!SequencingEnabled)
                return true;

            // The sequence number is the low two bits of frame[2], cycling 0 to 3, so the frame
            // must have at least three bytes. In On framing the number is only recorded.
            if (FramingState != ToggleState.Off)
            {
                _lastSequence = frame[2] & 3;
                return true;
            }

            // An Undervoltage control frame and the first block after synchronisation was lost
            // only set the reference number.
            if (kind == AlarmKind.Undervoltage)
            {
                _lastSequence = frame[2] & 3;
                return true;
            }
            if (!_sequenceSynchronized)
            {
                _sequenceSynchronized = true;
                _lastSequence = frame[2] & 3;
                return true;
            }

            // A block is in order when its number is one more than the last, or 0 after 3. For
            // example, last 3 and frame[2] 0x04 gives 0, which is in order; last 1 followed by 3
            // is out of order and counted in index 9 (SequenceErrors). The reference is updated
            // either way.
            bool inOrder = ((frame[2] & 3) != 0)
                ? ((frame[2] & 3) - 1) == _lastSequence
                : _lastSequence == 3;
            _lastSequence = frame[2] & 3;
            if (!inOrder)
                _counters[9]++;
            return inOrder;
        }


        private void LogBuffer(string text, byte[] data)
        {
            // Returns before building the string when debug logging is off. A null buffer logs
            // only the text.
            if (!_logger.IsDebugEnabled) return;
            using (StringWriter writer = new StringWriter())
            {
                writer.Write(text);

                if (null != data)
                {
                    writer.Write(" BUFFER len " + data.Length + " - content");
                    foreach (byte value in data)
                    {
                        writer.Write(" 0x" + value.ToStr(CultureInfo.InvariantCulture));
                    }
                }
                _logger.Debug(writer.ToString());
            }
        }

        /// <summary>
        ///     Zpracování přijatého bufferu.
        /// </summary>
        /// <param name="channel">Kanál na kterém byly data přijimány.</param>
        /// <param name="data">Data</param>
        private void OnChannelDataReceived(IMessageChannel channel, byte[] data)
        {
            // Runs on the channel's callback thread. When _ignoreNextData is set, one chunk is
            // dropped and the flag cleared, but _dataArrived is still set.
            if (null == data) return;
            if (!_ignoreNextData) //ignorovat zatím zprávy
                _receiveQueue.Enqueue(data);
            else
                _ignoreNextData = false;
            _dataArrived = true;
        }

        private void ProcessFrame(byte[] frame, AlarmKind kind)
        {
            // Publishing the kind lets WaitForHandshake and TransmitWorker's ack loop see NAKs and
            // control frames. Any recognised kind resets the silence and keep-alive times, revives
            // a Flat link to Rising and adds the length to index 12 (ReceivedBytes).
            _lastFrameKind = kind;
            LogBuffer($"Block: {ConnectionStateLabels.Labels[kind]}", frame);
            if (kind != AlarmKind.None)
            {
                _silenceTime = 0;
                if (_status == Trend.Flat)
                    _status = Trend.Rising;
                _keepAliveTime = 0;
                _counters[12] += (uint) frame.Length; // jen potvrzené
            }

            switch (kind)
            {
                // An ACK for this side's frame: setting _acknowledged ends both the ack wait in
                // TransmitWorker and the wait in WaitForHandshake.
                case  AlarmKind.Overheat:
                    _counters[5]++;
                    _acknowledged = true; // Poslen (ACK)
                    break;
                // A NAK is only counted here; TransmitWorker sees it through _lastFrameKind and
                // resends.
                case  AlarmKind.Overvoltage:
                    _counters[7]++;
                    break;
                // A block with a valid checksum is acknowledged before its sequence is checked, so
                // an out-of-order block is ACKed but not kept. A bad checksum gets a NAK.
                case  AlarmKind.Disconnect:
                    if (Checksum.IsValid(frame))
                    {
                        //////// Toto spojuje bloky ////////
                        SendControl(AlarmKind.Overheat);
                        if (CheckSequence(ref frame, kind))
                        {
                            _receivedBlocks.Add(frame);
                            _counters[3]++;
                        }
                    }
                    else
                        SendControl(AlarmKind.Overvoltage);
                    break;
                // Same checks as Disconnect, but after being stored this block triggers
                // Reassemble. A non-null result counts in index 1 (Responses) and is raised to
                // subscribers; null is only logged.
                case  AlarmKind.SensorFault:
                    if (Checksum.IsValid(frame))
                    {
                        //////// Toto spojuje bloky ////////
                        SendControl(AlarmKind.Overheat);
                        if (CheckSequence(ref frame, kind))
                        {
                            _receivedBlocks.Add(frame);

                            // skládáme zprávu
                            _receiveMessage = MessageFramer.Reassemble(_receivedBlocks, _logger);
                            _counters[3]++;

                            if (_receiveMessage != null)
                            {
                                _counters[1]++;
                                LogBuffer($"Block: {MessageTypeLabels.Labels[_receiveMessage.Type]}", _receiveMessage.Data);
                                RaiseDataReceived(this, _receiveMessage); //Vyvolání události
                            }
                            else
                                _logger.Debug( " Skládání zprávy nebylo zatím dokončeno"); 
                        }
                    }
                    else
                    {
                        SendControl(AlarmKind.Overvoltage);
                        break;
                    }
                    break;
                // Peer control frames reset the sequence reference through CheckSequence, are
                // counted in indices 10 and 11, and are answered with an ACK.
                case  AlarmKind.Undervoltage:
                    // Spojovaní bez cekani 
                    CheckSequence(ref frame, kind);
                    _counters[10]++;
                    SendControl(AlarmKind.Overheat);
                    break;
                case  AlarmKind.Overcurrent:
                    // Spojovaní s cekani 
                    bool sequenceOk = CheckSequence(ref frame, kind);
                    _counters[11]++;
                    SendControl(AlarmKind.Overheat);
                    break;
                // An unusable frame is NAKed, except while TransmitWorker is in its AwaitingAck
                // handshake.
                case  AlarmKind.None:
                    if (_transmitStep != WorkerStep.AwaitingAck)
                        SendControl(AlarmKind.Overvoltage);
                    break;
                // Any other kind throws; neither this method nor ReceiveWorker catches the
                // exception.
                default:
                    throw new Exception("Nemáme co parsovat z M411.");
            }
        }

        /// <summary>
        ///     Událost.
        /// </summary>
        /// <param name="sender">Kanál na kterém se událost udála.</param>
        /// <param name="message">Přijatá data</param>
        public void RaiseDataReceived(IAsyncDeviceProtocol sender, IDeviceProtocolMessage message)
        {
            // Invokes subscribers with this instance and _receiveMessage rather than the
            // arguments. Handler exceptions are logged so they do not reach the receive loop.
            try
            {
                if (_dataReceived != null)
                {
                    _dataReceived(this, _receiveMessage);
                }
            }
            catch (Exception exception)
            {
                _logger.Error("Event", exception);
            }
        }


        /// <summary>
        ///     Odeslání paketu potvrzení.
        /// </summary>
        private void SendControl(AlarmKind kind)
        {
            // Builds and sends one control frame, adding its length to SentBytes. Transmit errors
            // are logged and not rethrown.
            try
            {
                byte[] data = null;
                switch (kind)
                {
                    // Undervoltage and Overcurrent are sent unconditionally, as built by
                    // BuildWriteRequest and BuildStatusRequest.
                    case AlarmKind.Undervoltage:
                        data = _framer.BuildWriteRequest();
                        _counters[13] += (uint) data.Length;
                        _channel.Transmit(data);
                        break;
                    case  AlarmKind.Overcurrent:
                        data = _framer.BuildStatusRequest();
                        _counters[13] += (uint) data.Length;
                        _channel.Transmit(data);
                        break;
                    // An ACK is sent when acknowledgements are enabled, or exactly once during a
                    // handshake through _firstAckPending. Otherwise data stays null and nothing is
                    // sent.
                    case  AlarmKind.Overheat:
                        if (_acknowledgeEnabled)
                        {
                            _counters[4]++;
                            data = MessageFramer.CreateAckBytes();
                            _counters[13] += (uint) data.Length;
                            _channel.Transmit(data);
                        }
                        else if (_firstAckPending)
                        {
                            _firstAckPending = false;
                            _counters[4]++;
                            data = MessageFramer.CreateAckBytes();
                            _counters[13] += (uint) data.Length;
                            _channel.Transmit(data);
                        }
                        break;
                    // A NAK is suppressed entirely while acknowledgements are disabled.
                    case  AlarmKind.Overvoltage:
                        if (_acknowledgeEnabled)
                        {
                            _counters[6]++;
                            data = MessageFramer.CreateNackBytes();
                            _counters[13] += (uint) data.Length;
                            _channel.Transmit(data);
                        }
                        break;
                }

                // Logging is skipped during the AwaitingAck handshake; a suppressed frame is
                // logged with no buffer.
                if (_transmitStep != WorkerStep.AwaitingAck)
                    LogBuffer($" Transmit {ConnectionStateLabels.Labels[kind]}", data);
            }
            catch (Exception exception)
            {
                _logger.ErrorWithFormat(" Выдана ошибка при передаче  (Статус: {0}) : {1}",
                    ConnectionStateLabels.Labels[kind], exception.Message);
            }
        }

        /// <summary>
        ///     Metoda pro posílání dat.
        /// </summary>
        /// <param name="message">Data</param>
        private void QueueMessage(HmiProtocolMessage message)
        {
            // The lock serialises callers enqueueing into ReadBuffer.
            lock (_sendLock)
            {
                // The length must be between 1 and ReceiveBufferSize inclusive: with 256, a
                // 256-byte message is accepted and a 257-byte one throws.
                if (message.Data.Length < 1 || message.Data.Length>_config.ReceiveBufferSize)
                    throw new InvalidOperationException(" Недопустимая длина сообщения"); 
                // Messages are refused, not queued, while the link is not Rising; index 0
                // (Requests) counts only accepted ones.
                if (_status != Trend.Rising)
                    throw new InvalidOperationException(" Протокол неожиданно закрыт, м]ожет быть нет связи с GM"); 

                _counters[0]++;
                _transmitQueue.ReadBuffer.Enqueue(message);
                LogBuffer($" Transmit {MessageTypeLabels.Labels[message.Type]}", message.Data);
            }
        }
        
        
        
        /// <summary>
        /// Určuje, zda se má vytvořit frame dle formátu GM
        /// </summary>
        private bool SequencingEnabled
        {
            // Pass-through to the framer, which CheckSequence consults before checking block
            // order.
            get => _framer.SequencingEnabled;
            set => _framer.SequencingEnabled = value;
        }

        /// <summary>
        ///     определяет с кем протокол должен общаться,
        ///     типы Protocol-ов, которые работают с сервером
        ///     типы Protocol-ов, которые работают с GM.
        /// </summary>
        private ToggleState FramingState
        {
            get => _framingState;
            set
            {
                // Off enables sequencing with chunks of SendBufferSize. On disables sequencing and
                // limits chunks to the smaller of SendBufferSize and HeaderSize: 256 and 64 give
                // 64. Other values only store the field.
                switch (value)
                {
                    case ToggleState.Off:
                        SequencingEnabled = true; 
                        _framer.ChunkSize = _config.SendBufferSize;
                        break;
                    case ToggleState.On:
                        SequencingEnabled = false;
                        _framer.ChunkSize = _config.SendBufferSize >
                                        _config.HeaderSize
                            ? _config.HeaderSize
                            : _config.SendBufferSize;
                        break;
                }
                _framingState = value;
            }
        }

        /// <summary>
        /// Dictionary for naming of HMI types; for logging.
        /// </summary>
        private static class ModeNames
        {
            /// <summary>
            /// Used only for the debug message when TransmitWorker reopens the channel; each
            /// ProtocolMode member has an entry.
            /// </summary>
            public static readonly Dictionary<ProtocolMode, string> Names =
                new Dictionary<ProtocolMode, string>
                {
                    { ProtocolMode.Polled, " RS232" },
                    { ProtocolMode.Spontaneous, " EXIT 1" },
                    { ProtocolMode.Listening, " EXIT 2" },
                    { ProtocolMode.Monitor, " RS1278" }
                };
        }

        /// <summary>
        /// Chosen in the constructor, where it sets acknowledgement and framing; only Polled
        /// performs an active handshake in TransmitWorker when the status is Flat.
        /// </summary>
        public enum ProtocolMode
        {
            /// <summary> with RS232 </summary>
            Polled,
            Spontaneous,
            Listening,
            /// <summary>with RS1278</summary>
            Monitor
        }

        /// <summary>
        /// Each name is the counter incremented at the matching index in this class, for example
        /// Retries at 8 and SentBytes at 13.
        /// </summary>
        public enum CounterIndex
        {
            Requests, Responses, Frames, Replies,
            Pings, Resets, Idles, Nulls,
            Retries, SequenceErrors, Aborts, Naks,
            ReceivedBytes, SentBytes
        }

        #endregion
    }
}
