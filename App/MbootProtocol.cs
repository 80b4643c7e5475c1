/*
 * Runs a serial boot-loader protocol over a message channel. Incoming byte chunks are queued by
 * the channel's event handler, merged by a background protocol task into one shared byte buffer,
 * and parsed into transport frames that are raised as events for script-command and data frames.
 * Outgoing frames pass through a transmit queue drained by a second task, while reset and
 * handshake bytes are written straight to the channel. A 10 ms timer advances millisecond counters
 * that SendMessage and ResetAndHandShake reset and compare. ResetAndHandShake switches the
 * protocol task from frame decoding to frame-kind detection until the target confirms boot-loader
 * entry or the timeout passes; the constructor starts both tasks and the timer, and Close stops
 * them.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Transport.Mboot.Protocol;

namespace App
{
    /// <summary>
    /// The firmware protocol class
    /// </summary>
    public class MbootProtocol : IProtocolLayer
    {
        /// <summary>
        /// Result codes compared against the int values returned by FrameParser's Try methods:
        /// ProtocolTask treats FrameFound as success, NoData as "not enough bytes yet" (no log),
        /// and any other value as a failure that gets logged.
        /// </summary>
        private const int FrameError = -1;
        private const int NoData = 0;
        private const int FrameFound = 1;

        /// <summary>
        /// The first two are compared with the inner type returned by GetFrameType, while
        /// IllegalFrameType is compared with the transport frame's own Type; an illegal frame is
        /// still raised through TransportFrameReceivedEvent but is not decoded further.
        /// </summary>
        private const byte ScriptCommandFrameType = 67;
        private const byte DataFrameType = 68;
        private const byte IllegalFrameType = 69;

        /// <summary>
        /// messageChannel is used both ways: its DataReceived event feeds receiveQueue and its
        /// Transmit method sends every outgoing byte array; serialDataLink is used only for the
        /// baud-rate change.
        /// </summary>
        private readonly IMessageChannel messageChannel; // comm/ch
        private readonly ISerialDataLink serialDataLink; // comm/mode

        private readonly ITaskFactory taskFactory; // runner
        private readonly ITimerFactory timerFactory; //  timer
        /// <summary>
        /// Supplies the Delay calls that pace the polling loops in both tasks and in
        /// ResetAndHandShake, which runs on the caller's thread rather than on a created task.
        /// </summary>
        private readonly ICurrentTask currentTask; // current_runner

        private readonly ILogger logger; // log

        /// <summary>
        /// These events are raised from inside the protocol task's loop, so handlers run on that
        /// task's thread and a slow handler holds up parsing of the bytes that follow.
        /// </summary>
        public event MbootSriptCommandFrameEventHandler SriptCommandFrameReceivedEvent;  //sframe
        public event MbootDataFrameEventHandler DataFrameReceivedEvent;  // dframe
        public event MbootTransportFrameEventHandler TransportFrameReceivedEvent;  //tframe

        /// <summary>
        /// Written by ResetAndHandShake on the caller's thread and read once per pass by the
        /// protocol task, where it selects between transport-frame decoding and frame-kind
        /// detection.
        /// </summary>
        private OperationMode operationMode;

        private readonly ITask protocolTask;   // proto_task    
        private readonly ITask sendTask; // send_task

        /// <summary>
        /// Drives OnTimerTick, the only place the three counters are advanced.
        /// </summary>
        private readonly ITimer timer10ms;  // timeoutT10ms

        private readonly ScriptCommandLoader commandLoader; // fdetector

        private readonly FrameParser frameParser;  // btdecoder

        // timers counted up in 10ms steps by the T10 timer
        private uint t10Timer;  // T10 10ms
        /// <summary>
        /// Counts milliseconds since the last SendMessage call, which sets it back to zero.
        /// </summary>
        private uint responseTimer; // Tresponse
        /// <summary>
        /// Zeroed at the start of ResetAndHandShake and compared with timeoutInMs by its loops, so
        /// the timeout has 10 ms steps: a timeout of 250 ends once 25 ticks have brought the
        /// counter to 250.
        /// </summary>
        private uint t30Timer; // boot load confirmation frame from host

        /// <summary>
        /// Hand-off between the two threads during a handshake: the protocol task stores each
        /// detected kind here, and ResetAndHandShake acts on it and sets it back to NoFrame so that
        /// the same kind is not handled twice.
        /// </summary>
        private FrameParser.FrameKind receivedFrameKind = FrameParser.FrameKind.NoFrame;  // frame type = 'F'

        /// <summary>
        /// Decouples the channel's receive callback from parsing; chunks are enqueued whole and
        /// appended to dataBuffer in arrival order.
        /// </summary>
        private readonly SynchronizedQueue<byte[]> receiveQueue
          = new SynchronizedQueue<byte[]>(); // rx data byte[]

        /// <summary>
        /// Filled by SendMessage and drained one frame per pass by SendTask.
        /// </summary>
        private readonly SynchronizedQueue<ITransportFrame> transmitQueue
          = new SynchronizedQueue<ITransportFrame>();  // tx data

        // working byte buffer
        private readonly List<byte> dataBuffer = new List<byte>(); //m_Data

        // extra debug display raw image
        private bool debugEnabled = true;

        //----------------------------------------------------------------------------Public methods 
        /// <summary>
        /// annotated-constructor framework initialization - allows for passing IoC container implementations
        /// </summary>
        /// <param name="communication"></param>
        /// <param name="serialDataLink"></param>
        /// <param name="taskFactory"></param>
        /// <param name="timerFactory"></param>
        /// <param name="currentTask"></param>
        /// <param name="logger"></param>
        public MbootProtocol(IMessageChannel communication, ISerialDataLink serialDataLink,
            ITaskFactory taskFactory, ITimerFactory timerFactory, ICurrentTask currentTask,
            ILogger logger)
        {
            // set the reference      
            this.messageChannel = communication;
            this.serialDataLink = serialDataLink;
            this.taskFactory = taskFactory;
            this.timerFactory = timerFactory;
            this.currentTask = currentTask;
            this.logger = logger;

            // reference event broadcasts
            this.messageChannel.DataReceived += OnDataReceived;

            // The try block covers the task and timer start-up, so a failure partway through stops
            // whatever was already started and unsubscribes DataReceived before the exception is
            // rethrown.
            try
            {
                this.commandLoader = new ScriptCommandLoader(logger);
                this.frameParser = new FrameParser(this.commandLoader, this.logger);

                // proto_task
                this.protocolTask = this.taskFactory.Create(EncodedStrings.DecodeString(20046));
                // Run starts the loop at once, so ProtocolTask is already polling receiveQueue
                // while the constructor goes on to create the send task and the timer.
                this.protocolTask.Run(this.ProtocolTask);

                // send_task
                this.sendTask = this.taskFactory.Create(EncodedStrings.DecodeString(20071));
                this.sendTask.Run(this.SendTask);

                // start T10ms - Timer
                this.timer10ms = this.timerFactory.Create();
                this.timer10ms.Callback = this.OnTimerTick;

                // The counters assume one callback per 10 ms, since OnTimerTick adds 10 on each
                // call.
                bool result = timer10ms.Start(10, 0); // 10ms
            }
            catch (Exception)
            {
                // StopTasks checks each task for null and disposes the timer with a
                // null-conditional, so it copes with any point at which construction failed.
                StopTasks();
                throw;
            }
        }

        //----------------------------------------------------------------------------task methods
        /// <summary>
        /// the T10 timer event
        /// </summary>
        /// <param name="state"></param>
        private void OnTimerTick(object state)
        {
            // 10ms timer - T10 timer count
            this.t10Timer += 10;  // T10 timer
            // All three counters advance together on each tick; a uint counter that is never reset
            // wraps back to a small value after about 4.29 billion ms.
            this.t30Timer += 10; // T30 timer
            this.responseTimer += 10;  // Tresponse
        }

        /// <summary>
        ///  Protocol task - processes buffer[] 
        /// </summary>
        /// <param name="cancellationToken"></param>
        private void ProtocolTask(CancellationToken cancellationToken)
        {
            // Declared outside the loop and passed by ref to the parser, so each parse step
            // overwrites the instance from the previous pass.
            ITransportFrame tframe = null;
            ICommandFrame command = null;
            IScriptCommandFrame scriptCommand = null;
            IDataFrame dataframe = null;

            // start the protocol op
            LogDebug(EncodedStrings.DecodeString(18556));

            // Runs for the life of the task; only StopTasks, by aborting the task, ends it.
            while (true)
            {
                byte[] encodedByteArray = null;

                #region BLOCK
                // move all received data into the working buffer
                do
                {
                    // Dequeue yields null once the queue is empty, which ends the drain loop.
                    encodedByteArray = receiveQueue.Dequeue();
                    if (encodedByteArray == null)
                        break;

                    List<byte> m_Data = dataBuffer;
                    bool lockTaken = false;
                    try
                    {
                        // The buffer is locked because SendMessage may clear it from another
                        // thread while chunks are being appended here.
                        System.Threading.Monitor.Enter(m_Data, ref lockTaken);
                        dataBuffer.AddRange(encodedByteArray);  // buffer
                        LogDebug(dataBuffer.Count.ToString() + EncodedStrings.DecodeString(18605));
                    }
                    finally
                    {
                        if (lockTaken) System.Threading.Monitor.Exit(m_Data);
                    }
                } while (encodedByteArray != null);
                #endregion

                #region PROCESS_BUFFER- the main protocol tasks

                // With nothing buffered the task sleeps 3 and polls again; after a processing pass
                // it sleeps 2 instead.
                if (dataBuffer.Count == 0)
                {
                    currentTask.Delay(3);
                }
                else
                {
                    // The mode is read once per pass, so a change made by ResetAndHandShake takes
                    // effect on the next pass.
                    switch (operationMode)
                    {
                        case OperationMode.NormalOperation:

                            //---------------------------------
                            // ** decode protocol buffer **
                            //---------------------------------
                            var m_Dataa = dataBuffer;
                            bool lockTaken3 = false;
                            int result;
                            try
                            {
                                System.Threading.Monitor.Enter(m_Dataa, ref lockTaken3);
                                // The parser gets the whole shared buffer while it is locked, so
                                // whatever it reads or leaves behind cannot interleave with
                                // SendMessage's Clear.
                                result = frameParser.TryReadTransportFrame(dataBuffer, ref tframe);
                            }
                            finally
                            {
                                if (lockTaken3) System.Threading.Monitor.Exit(m_Dataa);
                            }

                            // At most one transport frame is handled per pass; further frames
                            // still in the buffer are picked up on later passes.
                            if (result == FrameFound)
                            {
                                LogDebug(EncodedStrings.DecodeString(18642));
                                // Raised for every transport frame found, before its type is
                                // checked, so subscribers also see illegal frames.
                                TransportFrameReceivedEvent?.Invoke(this, tframe);

                                // other - Illegal                        
                                if (tframe.Type == IllegalFrameType)
                                {
                                    LogDebug(EncodedStrings.DecodeString(18689));
                                    // continue skips the Delay(2) at the end of the loop, so the
                                    // next pass starts at once.
                                    continue;
                                }

                                // other - decode
                                else
                                {
                                    // The inner frame type is read from the frame's data, which is
                                    // separate from the transport-level tframe.Type checked above.
                                    byte frametype = frameParser.GetFrameType(tframe.Data);
                                    switch (frametype)
                                    {
                                        case ScriptCommandFrameType:
                                            result = frameParser.TryReadCommandFrame(tframe.Data, ref command);
                                            break;
                                        case DataFrameType:
                                            result = frameParser.TryReadDataFrame(tframe.Data, ref dataframe);
                                            break;
                                        default:
                                            LogDebug(EncodedStrings.DecodeString(18728));
                                            // Unknown inner types are turned into FrameError so
                                            // that the shared failure log further down runs for
                                            // them as well.
                                            result = FrameError;
                                            break;
                                    }

                                    // dispatch dframe or cframe : Script (command)
                                    if (result == FrameFound)
                                    {
                                        if (frametype == ScriptCommandFrameType)
                                        {
                                            LogDebug(EncodedStrings.DecodeString(18753));
                                            // A command frame needs a second step that matches it
                                            // against the script commands held by commandLoader
                                            // before the event can be raised.
                                            result = frameParser.TryParseScriptCommand(command, ref scriptCommand);
                                            if (result == FrameFound)
                                            {
                                                LogDebug(EncodedStrings.DecodeString(18794));
                                                SriptCommandFrameReceivedEvent?.Invoke(this, tframe.Level, tframe.Type, scriptCommand);
                                            }
                                            else
                                                LogDebug(EncodedStrings.DecodeString(18849) + ((FrameResult)result).ToString());
                                        }
                                        // Data (data)
                                        else if (frametype == DataFrameType)
                                        {
                                            LogDebug(EncodedStrings.DecodeString(18932));
                                            if (result == FrameFound)
                                            {
                                                // Passes the transport frame's level and type along
                                                // with the parsed data frame.
                                                DataFrameReceivedEvent?.Invoke(this, tframe.Level, tframe.Type, dataframe);
                                            }
                                        }
                                    }

                                    // Catches every failed path: an unknown inner type, a failed
                                    // command or data read, or a failed script-command match.
                                    if (result != FrameFound)
                                    {
                                        LogDebug(EncodedStrings.DecodeString(18967));
                                    }
                                }
                            }
                            else
                            {
                                // NoData only means the buffer holds an incomplete frame, so just
                                // the other failure codes are logged.
                                if (result != NoData)
                                {
                                    LogDebug(EncodedStrings.DecodeString(19032));
                                }
                            }
                            break;

                        case OperationMode.ResetAndHandshake:
                            // In handshake mode the buffer is scanned only for a frame kind; only
                            // a kind other than NoFrame is copied to the shared field, so a kind
                            // already posted stays there until ResetAndHandShake clears it.
                            FrameParser.FrameKind frameType = FrameParser.FrameKind.NoFrame; // frame type = 'F'
                            var m_Datatt = dataBuffer;
                            bool lockTaken2 = false;
                            try
                            {
                                System.Threading.Monitor.Enter(m_Datatt, ref lockTaken2);

                                frameType = frameParser.ExtractFrameKind(dataBuffer);
                            }
                            finally
                            {
                                if (lockTaken2) System.Threading.Monitor.Exit(m_Datatt);
                            }
                            if (frameType != FrameParser.FrameKind.NoFrame)
                            {
                                receivedFrameKind = frameType;
                                this.LogDebug(EncodedStrings.DecodeString(15778) + frameType.ToString() + EncodedStrings.DecodeString(6805));
                            }
                            break;

                        default: break;
                    }
                    // Pause after each processing pass so that more bytes can arrive before the
                    // buffer is scanned again.
                    currentTask.Delay(2);  // wait for more buffer to process
                }
                #endregion
            }
        }

        /// <summary>
        /// Task tx - sends the queued transport frames over the message channel.
        /// </summary>
        /// <param name="cancellationToken"></param>
        private void SendTask(CancellationToken cancellationToken)
        {
            while (true)
            {
                // One frame is sent per pass with a 2 ms pause after it, so a burst of queued
                // frames goes out one per pass.
                ITransportFrame tframe = transmitQueue.Dequeue(); // get the buffer
                if (tframe != null)
                {
                    // The frame is turned into bytes by GetFrameAsByteArray, wrapped in a media
                    // message, and its DataField is what gets transmitted.
                    IMediaMessage mediaMessage = new MediaMessage(tframe.GetFrameAsByteArray());
                    messageChannel.Transmit(mediaMessage.DataField); // transmit encoded bytes[]
                    LogTransmittedMessage(mediaMessage);
                }
                currentTask.Delay(2);
            }
        }

        #region STOP

        // stop the threads
        private void StopTasks()
        {
            // Null checks let this run from the constructor's catch block, before the tasks have
            // been assigned.
            if (this.protocolTask != null)
            {
                // abort the protocol task thread
                this.protocolTask.Abort();
                this.protocolTask.Dispose();
            }

            if (this.sendTask != null)
            {
                // abort the send task thread
                this.sendTask.Abort();
                this.sendTask.Dispose();
            }

            // release the 10ms timer
            (this.timer10ms as IDisposable)?.Dispose();

            // stop receiving channel data
            this.messageChannel.DataReceived -= OnDataReceived;
        }

        #endregion

        #region DEBUG
        /// <summary>
        /// Builds a single debug line holding the byte count and every byte formatted with the same
        /// format string and separator as LogReceivedData; it does nothing while debugEnabled is
        /// false.
        /// </summary>
        private void LogTransmittedMessage(IMediaMessage mediaMessage)
        {
            if (debugEnabled)
            {
                if (mediaMessage != null)
                {
                    var byteDataArray = mediaMessage.DataField;
                    var s = EncodedStrings.DecodeString(19075) + byteDataArray.Length + EncodedStrings.DecodeString(2142);

                    for (int i = 0; i < byteDataArray.Length; i++)
                        s += byteDataArray[i].ToString(EncodedStrings.DecodeString(2152)) + EncodedStrings.DecodeString(2149);
                    LogDebug(s);
                }
            }
        }

        /// <summary>
        /// Called from OnDataReceived, so it runs on the channel's receive thread for each
        /// non-empty chunk.
        /// </summary>
        private void LogReceivedData(byte[] data)
        {
            if (debugEnabled)
            {
                if (data != null)
                {
                    var byteDataArray = data;
                    var s = EncodedStrings.DecodeString(19114) + byteDataArray.Length + EncodedStrings.DecodeString(2142);
                    for (int i = 0; i < byteDataArray.Length; i++)
                        s += byteDataArray[i].ToString(EncodedStrings.DecodeString(2152)) + EncodedStrings.DecodeString(2149);
                    LogDebug(s);
                }
            }
        }
        #endregion

        /// <summary>
        /// Every debug message goes through one format string, with the message as its only
        /// argument.
        /// </summary>
        protected void LogDebug(string message)
        {
            logger.DebugWithFormat(EncodedStrings.DecodeString(19147), new object[] { message });
        }

        /// <summary>
        /// Public message send - the message is queued and sent by the send task
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(ITransportFrame message)
        {
            // drop received data that is still waiting to be processed
            if (receiveQueue.Count > 0)
            {
                // Pending received chunks and buffered bytes are dropped before sending, so that
                // the reply to this message is parsed without older bytes in front of it.
                receiveQueue.Clear();
                LogDebug(EncodedStrings.DecodeString(19168));
            }

            if (dataBuffer.Count > 0)
            {
                var m_Data = dataBuffer;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(m_Data, ref lockTaken);
                    this.dataBuffer.Clear();   // making sure nothing is left over
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(m_Data);
                }
                LogDebug(EncodedStrings.DecodeString(19235));
            }

            // restart the response timer
            this.responseTimer = 0;
            // The frame is only queued here; SendTask transmits it on its next pass, after a delay
            // of up to about 2 ms.
            this.transmitQueue.Enqueue(message);  // put out the message
        }

        /// <summary>
        /// stop the protocol tasks
        /// </summary>
        public void Close()
        {
            // Stops both tasks, disposes the timer and unsubscribes from DataReceived.
            StopTasks();
        }

        /// <summary>
        ///  set the host baud rate that is being used to match the targets
        /// </summary>
        /// <param name="baudRate"></param>
        public void ChangeHostBaudRate(int baudRate)
        {
            try
            {
                // Any exception from the baud-rate change is replaced by a new Exception whose
                // message ends with the original message; the original is not attached as the
                // inner exception.
                bool DTRvalue = this.serialDataLink.ChangeBaudRate(baudRate);
            }
            catch (Exception serr)
            {
                throw new Exception(EncodedStrings.DecodeString(19318) + serr.Message);
            }
        }

        /// <summary>
        /// reset the target by hardware or by software
        /// </summary>
        public void SendReset(string resetCommand)
        {
            // The command string is compared with two fixed strings; if it matches neither,
            // nothing is sent and nothing is logged.
            if (resetCommand == EncodedStrings.DecodeString(19401))
            {
                LogDebug(EncodedStrings.DecodeString(19408));   // hardware reset

                // Reset bytes are written straight to the channel, bypassing transmitQueue and
                // SendTask, and the receive buffers are left as they are.
                IMediaMessage hardwareResetMessage = new MediaMessage(new byte[] { 0x10, 0x02, 0xA0, 0x0A, 0x00, 0x01, 0x10, 0x03, 0x9d });
                messageChannel.Transmit(hardwareResetMessage.DataField); // transmit encoded bytes[] 
                LogTransmittedMessage(hardwareResetMessage);
            }
            else if (resetCommand == EncodedStrings.DecodeString(19445))
            {
                LogDebug(EncodedStrings.DecodeString(19452));   // software reset

                IMediaMessage softwareResetMessage = new MediaMessage(new byte[] { 0x00, 0x02, 0x00, 0x00, 0x02, 0x0E, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x4A });
                messageChannel.Transmit(softwareResetMessage.DataField); // transmit encoded bytes[] 
                LogTransmittedMessage(softwareResetMessage);
            }
        }

        /// <summary>
        /// hard/soft - send reset then handshake until the target confirms it entered the boot loader
        /// or the timeout expires.
        /// </summary>
        public bool ResetAndHandShake(string resetCommand, int timeoutInMs)
        {
            // Debug output stays on for the whole handshake; only the hardware success path turns
            // it off again.
            debugEnabled = true;  // debug is on while the handshake runs

            // The counter and the kind are cleared before the mode switch, and the protocol task
            // stores kinds only in handshake mode, so any kind seen from here on comes from this
            // handshake.
            this.t30Timer = 0;	  // timeout target fails to respond	
            this.receivedFrameKind = FrameParser.FrameKind.NoFrame;
            this.operationMode = OperationMode.ResetAndHandshake;
            LogDebug(EncodedStrings.DecodeString(19489) + this.operationMode.ToString());
            LogDebug(EncodedStrings.DecodeString(19518) + resetCommand);

            // In the hardware path no reset is sent up front: the loop waits for either null kind,
            // answers the first with a two-byte frame, and if another null kind arrives after that
            // it sends the hardware reset and re-arms, so the sequence is null, reply, null,
            // reset, and then null and reply again.
            if (resetCommand == EncodedStrings.DecodeString(19401)) // hardware reset
            {
                bool sentBootLoadFrame = false;
                while (this.t30Timer < timeoutInMs)
                {
                    #region HM/NX==NULLx2
                    if (!sentBootLoadFrame)
                    {
                        if ((this.receivedFrameKind == FrameParser.FrameKind.HMIMNull) ||
                           (this.receivedFrameKind == FrameParser.FrameKind.HMINXNull))
                        {
                            this.receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                            LogDebug(EncodedStrings.DecodeString(19587));
                            // Guards against replying twice: the two-byte frame goes out once,
                            // until a later null kind triggers the reset branch below.
                            sentBootLoadFrame = true;  // sent just once until complete or timeout
                            LogDebug(EncodedStrings.DecodeString(19652));

                            IMediaMessage bootLoadMessage = new MediaMessage(new byte[] { 0x10, 0x06 });
                            messageChannel.Transmit(bootLoadMessage.DataField); // transmit encoded bytes[] 
                            LogTransmittedMessage(bootLoadMessage);

                            // After the reply the loop waits 40 and restarts, skipping the checks
                            // below on this pass.
                            currentTask.Delay(40);
                            continue;
                        }
                    }
                    #endregion

                    #region EXTRA_HMrx_NULL2afterwalk
                    if (sentBootLoadFrame)
                    {
                        if ((this.receivedFrameKind == FrameParser.FrameKind.HMIMNull) ||
                           (this.receivedFrameKind == FrameParser.FrameKind.HMINXNull))
                        {
                            this.receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                            LogDebug(EncodedStrings.DecodeString(19677));
                            sentBootLoadFrame = false;
                            // SendReset is called with the same hardware command, and
                            // sentBootLoadFrame is now false, so the next null kind is answered
                            // with the two-byte frame again.
                            this.SendReset(resetCommand);
                            continue;
                        }
                    }
                    #endregion

                    #region CNTUA
                    // Tests the kind's underlying numeric value against zero; when it matches, the
                    // kind is cleared and a two-byte continue frame is transmitted directly.
                    if ((int)this.receivedFrameKind == 0)
                    {
                        receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                        LogDebug(EncodedStrings.DecodeString(19744));
                        LogDebug(EncodedStrings.DecodeString(19817));

                        var continueMessage = new MediaMessage(new byte[] { 0x10, 0x11 });
                        messageChannel.Transmit(continueMessage.DataField); // transmit encoded bytes[] 
                        LogTransmittedMessage(continueMessage);
                    }
                    #endregion

                    #region BLcf
                    else if (this.receivedFrameKind == FrameParser.FrameKind.EnteredBootLoaderConfirmationFrame)
                    {
                        receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                        LogDebug(EncodedStrings.DecodeString(19898));
                        currentTask.Delay(40);
                        // Success: the protocol task goes back to transport-frame decoding on its
                        // next pass, and the method returns true after a 40 delay.
                        this.operationMode = OperationMode.NormalOperation;
                        LogDebug(EncodedStrings.DecodeString(19489) + this.operationMode.ToString());
                        this.debugEnabled = false;  // it was turned on at the top of this method
                        return true;
                    }
                    #endregion
                    else
                        currentTask.Delay(1);
                }
            }
            #region SOFTWARE_RESET
            else
            {
                // This branch takes any command other than the hardware one, but only the software
                // command sends a reset; any other string just polls until the timeout.
                if (resetCommand == EncodedStrings.DecodeString(19445))
                {
                    SendReset(resetCommand);  // - software reset
                }
                while (this.t30Timer < timeoutInMs)
                {
                    #region CNTUA
                    if ((int)this.receivedFrameKind == 0)
                    {
                        receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                        LogDebug(EncodedStrings.DecodeString(19744));
                        LogDebug(EncodedStrings.DecodeString(19817));

                        IMediaMessage continueMessage = new MediaMessage(new byte[] { 0x10, 0x11 });
                        messageChannel.Transmit(continueMessage.DataField); // transmit encoded bytes[] 
                        LogTransmittedMessage(continueMessage);
                    }
                    #endregion

                    #region BLcf
                    else if (this.receivedFrameKind == FrameParser.FrameKind.EnteredBootLoaderConfirmationFrame)
                    {
                        receivedFrameKind = FrameParser.FrameKind.NoFrame; // clear
                        LogDebug(EncodedStrings.DecodeString(19898));
                        currentTask.Delay(40);
                        this.operationMode = OperationMode.NormalOperation;
                        LogDebug(EncodedStrings.DecodeString(19489) + this.operationMode.ToString());
                        // Unlike the hardware path, this success path leaves debugEnabled on.
                        return true;
                    }
                    #endregion
                    else
                        currentTask.Delay(1);
                }
            }
            #endregion

            // timed out - back to normal operation
            LogDebug(EncodedStrings.DecodeString(19995));
            // On timeout the mode is set back to NormalOperation so decoding resumes, and false is
            // returned; debugEnabled stays on.
            this.operationMode = OperationMode.NormalOperation;   // force the exit
            LogDebug(EncodedStrings.DecodeString(19489) + this.operationMode.ToString());
            return false;
        }

        public IScriptCommandFrame GetSriptCommandFrame(string name)
        {
            // Looks the command up by name in the same loader that the parser uses to match
            // incoming command frames.
            return commandLoader.FindCommandByName(name);
        }

        public IScriptCommandFrame GetScriptCommandFrameById(ushort id)
        {
            // Looks the command up by its numeric value in the same loader.
            return commandLoader.FindCommandByValue(id);
        }


        //----------------------------------------------------------------------------event handlers

        /// <summary>
        /// queues the data received from the message channel
        /// </summary>
        void OnDataReceived(IMessageChannel channel, byte[] data)
        {
            // Null and empty chunks are skipped, which also keeps a null from being taken for the
            // empty-queue result of Dequeue in ProtocolTask.
            if (data != null)
            {
                if (data.Length > 0)
                {
                    receiveQueue.Enqueue(data);   // putting in buffer - vs locking
                    LogReceivedData(data);  // debug insertion
                }
            }
        }

        //---------------------------------------
        // On/Off CRC use in the frame parser
        //---------------------------------------
        public bool CrcUsed
        {
            get
            {
                // Passes straight through to the parser, so a change applies to frames parsed
                // after it.
                return frameParser.CRCUsed;
            }
            set
            {
                frameParser.CRCUsed = value;
            }
        }

        /// <summary>
        /// NormalOperation is the default value of the field, so a new instance starts out decoding
        /// transport frames.
        /// </summary>
        private enum OperationMode { NormalOperation = 0, ResetAndHandshake = 1 }

    } // class

} //namespace
