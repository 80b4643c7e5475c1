/*
 * Runs a framed, acknowledged message link over an IDataItem, with one thread for sending, one for
 * receiving and a 10 ms timer. Callers queue packets into a double buffer; the send thread splits
 * each packet into frames with a FrameCodec, writes them to the item with Bind, and waits for an
 * acknowledgement, retransmitting when an ack is late or a type-2 frame arrives. Bytes the item
 * reports through its Updated event are queued, reassembled into frames by the receive thread and
 * passed to HandleFrame, which acks, checks sequence bits and assembles replies. The threads, the
 * timer and blocking callers share flags such as lastFrameType, blockAcknowledged, linkState and
 * response, and each side busy-waits on flags the others set. Results use 2 for success, 1 for a
 * reply timeout and negative codes for rejection or retry exhaustion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace App
{
    /// <summary>
    /// Implements both transport and device-controller roles. Besides the single lock held by the
    /// request methods, all coordination goes through plain fields polled in 1 ms sleeps.
    /// </summary>
    public class MessageChannel : IMessageTransport, IDeviceController
    {
        /// <summary>
        /// Picks the connection mode from the string form of the item's value type. Mode 1 performs
        /// a handshake before sending, mode 2 starts Inactive and sends without waiting for acks,
        /// and any other type gives mode 0.
        /// </summary>
        public MessageChannel(IDataItem item)
        {
            string valueType = item.GetValueType().ToString();
            if (valueType == EncodedStrings.DecodeString(79523))
            {
                noAckMode = false;
                connectionMode = 1;
            }
            else if (valueType == EncodedStrings.DecodeString(79558))
            {
                noAckMode = true;
                connectionMode = 2;
                state = OnOffMode.Inactive;
            }
            else
            {
                connectionMode = 0;
            }
            dataItem = item;
            validator = new ChecksumCalculator2();
            // The codec is sized from the field's initial value of 512; later changes to
            // MaxBlockDataSize go to codec.Address, not to this field.
            codec = new FrameCodec(maxBlockDataSize);
            receivedChunk = new RequestFrame();
            outgoingFrame = new RequestFrame();
            receiveBuffer = new DoubleBuffer();
            sendBuffer = new DoubleBuffer();
            // Handlers are attached before Refresh, so an Updated raised by the refresh is already
            // routed into the receive queue.
            dataItem.Updated += this.OnItemUpdated;
            dataItem.Deleted += this.OnItemDeleted;
            dataItem.Refresh();
            receiveThread = new Thread(new ThreadStart(this.ReceiveLoop));
            receiveThread.Name = EncodedStrings.DecodeString(79629);
            sendThread = new Thread(new ThreadStart(this.SendLoop));
            sendThread.Name = EncodedStrings.DecodeString(79652);
            // The workers start before the timer exists, so their elapsed-time counters stay at
            // zero until the first tick.
            receiveThread.Start();
            sendThread.Start();
            timerCallback = new TimerCallback(this.OnTimerTick);
            timer = new Timer(timerCallback);
            // The first tick fires at once, then every 10 ms; each tick adds 10 to the counters,
            // so every timeout in this class is in milliseconds.
            timer.Change(0, 10);
        }

        /// <summary>
        /// Stops the workers and the timer. Nulling the timer also makes any caller blocked in
        /// SendPacket or ReceivePacket return 1 on its next check. Only Updated is detached; the
        /// Deleted handler stays attached.
        /// </summary>
        public void Reset()
        {
            if (receiveThread.ThreadState != ThreadState.Aborted)
            {
                receiveThread.Abort();
            }
            if (sendThread.ThreadState != ThreadState.Aborted)
            {
                sendThread.Abort();
            }
            dataItem.Updated -= this.OnItemUpdated;
            dataItem.Commit();
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        public event MessageEventHandler PayloadReceived;
        public event MessageEventHandler BlockReceived;
        public event PacketEventHandler PacketSent;
        public event PacketEventHandler PacketQueued;
        public event DebugInfoHandler DebugInfo;

        /// <summary>
        /// Runs the two-phase handshake for connection mode 1. Phase one waits for the peer to
        /// announce itself with a type-3 or type-4 frame; phase two sends our own announcement and
        /// waits for the peer's ack. handshakeTime is reset only here, so both phases share one
        /// budget: with the default 10000 it is about 1000 ticks in total. Returns 2 on success or
        /// when closed, 3 on timeout.
        /// </summary>
        private int AwaitHandshake(int handshakeTimeout)
        {
            handshakeTime = 0;
            // Causes OnItemUpdated to drop the next received chunk instead of queuing it.
            skipNextUpdate = true;
            // Cleared so that only a frame arriving after this point can end the first wait.
            lastFrameType = 0;
            do
            {
                if (closed)
                {
                    return 2;
                }
                if (handshakeTime >= handshakeTimeout)
                {
                    return 3;
                }
                Thread.Sleep(1);
            }
            while (lastFrameType != 3 && lastFrameType != 4 && retryEnabled);
            // The peer's announcement decides our mode: type 4 gives Active with sequence encoding
            // off, type 3 gives Inactive with encoding on. With retries disabled the current state
            // is kept.
            if (lastFrameType == 4 && retryEnabled)
            {
                state = OnOffMode.Active;
                EncodingEnabled = false;
            }
            else if (lastFrameType == 3 && retryEnabled)
            {
                state = OnOffMode.Inactive;
                EncodingEnabled = true;
            }
            lastFrameType = 0;
            blockAcknowledged = false;
            firstAckPending = true;
            // While handshakeDone is false, SendControlFrame sends no NAK and only the first ack,
            // and HandleFrame raises no PayloadReceived.
            handshakeDone = false;
            // Announces our state with the matching control frame; SendControlFrame only writes it
            // while sendEnabled is true.
            switch (state)
            {
                case OnOffMode.Inactive:
                    if (DebugInfo != null)
                    {
                        DebugInfo(this, EncodedStrings.DecodeString(1774));
                    }
                    SendControlFrame(3);
                    break;
                case OnOffMode.Active:
                    if (DebugInfo != null)
                    {
                        DebugInfo(this, EncodedStrings.DecodeString(1829));
                    }
                    SendControlFrame(4);
                    break;
            }
            // Ends when the peer's type-1 frame sets blockAcknowledged or the link is closed. With
            // retries disabled, any classified frame ends the wait.
            do
            {
                if (handshakeTime >= handshakeTimeout)
                {
                    // handshakeDone is restored on every exit, so normal ack and NAK handling
                    // resumes even after a timeout.
                    handshakeDone = true;
                    return 3;
                }
                Thread.Sleep(1);
                if (!retryEnabled && lastFrameType != 0)
                {
                    break;
                }
            }
            while (!closed && !blockAcknowledged);
            handshakeDone = true;
            return 2;
        }

        /// <summary>
        /// Timer callback that advances five elapsed-time counters by 10 ms each. Other code resets
        /// these counters when it starts a wait, so each one measures time since that reset.
        /// </summary>
        private void OnTimerTick(object timerState)
        {
            handshakeTime = handshakeTime + 10;
            ackWaitTime = ackWaitTime + 10;
            idleTime = idleTime + 10;
            responseTime = responseTime + 10;
            // The sync and idle checks run only while the link is up or retries are disabled.
            if (linkState == 1 || !retryEnabled)
            {
                syncTime = syncTime + 10;
                // The announcement interval is timeout × maxRetries × 2; the defaults give 200 × 5
                // × 2 = 2000 ms. HandleFrame resets syncTime on every valid frame, so we announce
                // again only after that long without a frame.
                if (syncTime >= timeout * maxRetries * 2)
                {
                    syncTime = 0;
                    switch (state)
                    {
                        case OnOffMode.Inactive:
                            SendControlFrame(3);
                            break;
                        case OnOffMode.Active:
                            SendControlFrame(4);
                            break;
                    }
                }
                // With the defaults, 2200 ms without a valid frame marks the link down and forces
                // CheckSequence to resynchronise. SendLoop then reconnects.
                if (idleTime >= timeout * maxRetries * 2 + timeout)
                {
                    if (!closed)
                    {
                        // A closed channel keeps linkState at 1, which IsClosed set, so SendLoop
                        // does not try to reconnect.
                        linkState = 0;
                    }
                    sequenceSynced = false;
                }
            }
        }

        /// <summary>
        /// Send worker, which never returns. Each pass first re-establishes the link if it is down,
        /// then acts on sendPhase. sendPhase starts as Pause, its default value.
        /// </summary>
        private void SendLoop()
        {
            ArrayList frames = new ArrayList();
            while (true)
            {
                // Mode 1 reconnects through the Await phase. The other modes wait passively until
                // any frame is classified, or until the channel is closed, and then mark the link
                // up.
                if (linkState == 0)
                {
                    if (DebugInfo != null)
                    {
                        DebugInfo(this, EncodedStrings.DecodeString(78524));
                    }
                    switch (connectionMode)
                    {
                        case 1:
                            // linkState stays 0 until AwaitHandshake succeeds, so this block runs
                            // again on every pass and, after a timeout (result 3), starts a new
                            // handshake.
                            sendPhase = WorkerPhase.Await;
                            if (DebugInfo != null)
                            {
                                DebugInfo(this, EncodedStrings.DecodeString(78601));
                            }
                            break;
                        default:
                            lastFrameType = 0;
                            switch (connectionMode)
                            {
                                case 2:
                                    if (DebugInfo != null)
                                    {
                                        DebugInfo(this, EncodedStrings.DecodeString(78646));
                                    }
                                    break;
                                case 0:
                                    if (DebugInfo != null)
                                    {
                                        DebugInfo(this, EncodedStrings.DecodeString(78735));
                                    }
                                    break;
                            }
                            // HandleFrame sets lastFrameType for every extracted frame, invalid
                            // ones included (type 0 is not counted), so this waits for the first
                            // frame with a nonzero type.
                            while (lastFrameType == 0 && !closed)
                            {
                                Thread.Sleep(1);
                            }
                            if (DebugInfo != null)
                            {
                                DebugInfo(this, EncodedStrings.DecodeString(78826));
                            }
                            linkState = 1;
                            break;
                    }
                }
                switch (sendPhase)
                {
                    case WorkerPhase.Dispatch:
                        // A null from Dequeue counts as empty. Swap then brings forward the
                        // packets that EnqueuePacket put in Standby, and the next pass reads them.
                        currentPacket = (Packet)sendBuffer.Current.Dequeue();
                        if (currentPacket == null)
                        {
                            sendBuffer.Swap();
                            Thread.Sleep(1);
                        }
                        else
                        {
                            // Each packet can become several frames, and each frame is written and
                            // acknowledged before the next one is sent.
                            frames = codec.SplitPacket(currentPacket);
                            foreach (object frame in frames)
                            {
                                outgoingFrame.Payload = (byte[])frame;
                                // Counter 13 (TotalBytes) adds up the bytes of every frame
                                // written, retransmissions included; counter 2 counts first
                                // transmissions only.
                                statistics[13] = statistics[13] + (uint)outgoingFrame.Payload.Length;
                                statistics[2]++;
                                // Cleared before Bind so that an ack for an earlier frame cannot
                                // release this one.
                                blockAcknowledged = false;
                                dataItem.Bind(outgoingFrame);
                                int frameType = codec.ClassifyFrame(outgoingFrame.Payload);
                                if (BlockReceived != null)
                                {
                                    PayloadEventArgs args = new PayloadEventArgs();
                                    args.Payload = outgoingFrame.Payload;
                                    args.Offset = frameType;
                                    // In BlockReceived and PayloadReceived events, Offset carries
                                    // the frame type and Length marks the direction: 1 for frames
                                    // we write, 2 for frames received.
                                    args.Length = 1;
                                    BlockReceived(this, args);
                                }
                                // No ack wait takes place in mode 2 (noAckMode) or while a
                                // handshake is in progress.
                                if (handshakeDone && !noAckMode)
                                {
                                    ackWaitTime = 0;
                                    retryCount = 0;
                                    lastFrameType = 0;
                                    while (!blockAcknowledged)
                                    {
                                        // Retransmits on a type-2 frame or after timeout ms
                                        // without an ack. With the defaults: after five resends at
                                        // roughly 200 ms intervals, the next timeout (about 1200
                                        // ms in total) sets transferResult to -2.
                                        if (lastFrameType == 2 || ackWaitTime >= timeout)
                                        {
                                            if (retryCount >= maxRetries)
                                            {
                                                transferResult = -2;
                                                // Only the wait for this frame is abandoned; the
                                                // foreach goes on to the packet's remaining frames.
                                                break;
                                            }
                                            lastFrameType = 0;
                                            statistics[8]++;
                                            statistics[13] = statistics[13] + (uint)outgoingFrame.Payload.Length;
                                            dataItem.Bind(outgoingFrame);
                                            if (BlockReceived != null)
                                            {
                                                PayloadEventArgs retryArgs = new PayloadEventArgs();
                                                retryArgs.Payload = outgoingFrame.Payload;
                                                retryArgs.Offset = frameType;
                                                retryArgs.Length = 1;
                                                BlockReceived(this, retryArgs);
                                            }
                                            retryCount++;
                                            ackWaitTime = 0;
                                        }
                                        Thread.Sleep(1);
                                    }
                                }
                            }
                        }
                        break;
                    case WorkerPhase.Await:
                        // On success, waits 200 ms, marks the link up and starts dispatching. A
                        // result of 3 leaves the phase unchanged, and the handshake is repeated.
                        if (AwaitHandshake(handshakeTimeout) == 2)
                        {
                            if (DebugInfo != null)
                            {
                                DebugInfo(this, EncodedStrings.DecodeString(78881));
                            }
                            Thread.Sleep(200);
                            linkState = 1;
                            sendPhase = WorkerPhase.Dispatch;
                        }
                        break;
                    case WorkerPhase.Pause:
                        if (linkState == 1)
                        {
                            sendPhase = WorkerPhase.Dispatch;
                        }
                        else
                        {
                            Thread.Sleep(1);
                        }
                        break;
                    default:
                        Thread.Sleep(1);
                        break;
                }
            }
        }

        /// <summary>
        /// Receive worker, which never returns. Until the first Updated sets receiveStarted, it
        /// stays in its initial Pause phase. After that it is forced into Poll on every pass.
        /// </summary>
        private void ReceiveLoop()
        {
            int frameResult = 0;
            byte[] frame = null;
            while (true)
            {
                if (receiveStarted)
                {
                    receivePhase = WorkerPhase.Poll;
                }
                switch (receivePhase)
                {
                    case WorkerPhase.Poll:
                        // Drains both halves of the double buffer, swapping once when Current is
                        // empty, and appends every byte to receivedBytes. The loop ends only when
                        // both halves are empty.
                        do
                        {
                            receivedChunk = (IPayloadSource)receiveBuffer.Current.Dequeue();
                            if (receivedChunk == null)
                            {
                                receiveBuffer.Swap();
                                receivedChunk = (IPayloadSource)receiveBuffer.Current.Dequeue();
                            }
                            if (receivedChunk != null)
                            {
                                if (receivedChunk.Payload.Length != 0)
                                {
                                    foreach (byte value in receivedChunk.Payload)
                                    {
                                        receivedBytes.Add(value);
                                    }
                                }
                            }
                        }
                        while (receivedChunk != null);
                        if (receivedBytes.Count == 0)
                        {
                            Thread.Sleep(1);
                        }
                        else
                        {
                            frame = null;
                            // Tries to cut one frame from the accumulated bytes. A result of 1
                            // means a frame was produced. A result of -1 is passed on as an
                            // invalid frame (type 0). Any other result waits for more bytes. At
                            // most one frame is handled per pass.
                            frameResult = codec.ExtractFrame(receivedBytes, ref frame);
                            if (frameResult == 1)
                            {
                                int frameType = codec.ClassifyFrame(frame);
                                HandleFrame(frame, frameType);
                            }
                            else if (frameResult == -1)
                            {
                                HandleFrame(null, 0);
                            }
                            Thread.Sleep(1);
                        }
                        break;
                    case WorkerPhase.Pause:
                        Thread.Sleep(10);
                        break;
                    default:
                        Thread.Sleep(1);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Checks the 2-bit sequence number in frame[2], which cycles 0, 1, 2, 3, 0. Checking
        /// applies only with encoding enabled and state Inactive; otherwise the number is just
        /// recorded and true is returned. Type-3 frames and the first frame after a resync reset
        /// the reference without a check.
        /// </summary>
        private bool CheckSequence(ref byte[] frame, int frameType)
        {
            bool inSequence = false;
            if (!EncodingEnabled)
            {
                return true;
            }
            else
            {
                if (state != OnOffMode.Inactive)
                {
                    lastSequence = frame[2] & 0x03;
                    return true;
                }
                else
                {
                    if (frameType == 3)
                    {
                        lastSequence = frame[2] & 0x03;
                        return true;
                    }
                    else
                    {
                        if (!sequenceSynced)
                        {
                            sequenceSynced = true;
                            lastSequence = frame[2] & 0x03;
                            return true;
                        }
                        else
                        {
                            // After 3 the number wraps to 0. For example, last 3 with incoming 0
                            // is in sequence, last 1 with incoming 2 is in sequence, and last 1
                            // with incoming 3 is not.
                            if ((frame[2] & 0x03) == 0)
                            {
                                if (lastSequence == 3)
                                {
                                    inSequence = true;
                                }
                                else
                                {
                                    inSequence = false;
                                }
                            }
                            else
                            {
                                if (((frame[2] & 0x03) - 1) == lastSequence)
                                {
                                    inSequence = true;
                                }
                                else
                                {
                                    inSequence = false;
                                }
                            }
                            // The reference is updated even for an out-of-sequence frame, so a
                            // single gap counts as one error in counter 9, and the following
                            // frames are accepted.
                            lastSequence = frame[2] & 0x03;
                            if (!inSequence)
                            {
                                statistics[9]++;
                            }
                            return inSequence;
                        }
                    }
                }
            }
        }

        private void OnItemDeleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler for the item's Updated event. It copies the item's current bytes into a new
        /// chunk, reports them through DebugInfo, and queues the chunk into receiveBuffer.Standby
        /// for the receive worker.
        /// </summary>
        private void OnItemUpdated(object sender, EventArgs e)
        {
            IPayloadSource item = null;
            item = new RequestFrame();
            if (item != null)
            {
                item.Payload = dataItem.GetBytes();
                // Builds the debug text from the length followed by each byte, formatted with a
                // decoded format string.
                string message = EncodedStrings.DecodeString(78926) + item.Payload.Length + EncodedStrings.DecodeString(2142);
                foreach (byte value in item.Payload)
                {
                    message = message + EncodedStrings.DecodeString(2149) + value.ToString(EncodedStrings.DecodeString(2152));
                }
                if (DebugInfo != null)
                {
                    DebugInfo(this, message);
                }
                // Drops exactly one chunk after AwaitHandshake sets skipNextUpdate.
                if (!skipNextUpdate)
                {
                    receiveBuffer.Standby.Enqueue(item);
                }
                else
                {
                    skipNextUpdate = false;
                }
                // Set even when the chunk was dropped, which starts polling in ReceiveLoop.
                receiveStarted = true;
            }
        }

        /// <summary>
        /// Handles one frame from the receive worker; frame is null only when frameType is 0.
        /// lastFrameType is set first because the handshake, the ack wait and SendLoop's link wait
        /// all poll it.
        /// </summary>
        private void HandleFrame(byte[] frame, int frameType)
        {
            lastFrameType = frameType;
            PayloadEventArgs args;
            if (PayloadReceived != null)
            {
                // Frames received during a handshake are not reported to PayloadReceived.
                if (sendPhase != WorkerPhase.Await)
                {
                    args = new PayloadEventArgs();
                    args.Payload = frame;
                    args.Offset = frameType;
                    args.Length = 2;
                    PayloadReceived(this, args);
                }
            }
            // Only classified frames reset the idle and sync timers and add to counter 12
            // (BlockBytes). This also keeps frame.Length from being read when frame is null.
            if (frameType != 0)
            {
                idleTime = 0;
                syncTime = 0;
                statistics[12] = statistics[12] + (uint)frame.Length;
            }
            switch (frameType)
            {
                case 1:
                    statistics[5]++;
                    // Releases the ack wait in SendLoop and the second phase of AwaitHandshake.
                    blockAcknowledged = true;
                    break;
                case 2:
                    // Only counted here; SendLoop sees type 2 through lastFrameType and
                    // retransmits.
                    statistics[7]++;
                    break;
                case 5:
                    // A verified block is acked before its sequence is checked, so an
                    // out-of-sequence block is acked but not stored in blocks.
                    if (validator.Verify(frame))
                    {
                        SendControlFrame(1);
                        if (CheckSequence(ref frame, frameType))
                        {
                            blocks.Add(frame);
                            statistics[3]++;
                        }
                    }
                    else
                    {
                        SendControlFrame(2);
                    }
                    break;
                case 6:
                    if (validator.Verify(frame))
                    {
                        SendControlFrame(1);
                        if (CheckSequence(ref frame, frameType))
                        {
                            blocks.Add(frame);
                            // A type-6 frame completes a message: every collected block is
                            // assembled into response, which is what SendPacket and ReceivePacket
                            // are polling for. A null assembly is only reported through DebugInfo.
                            response = codec.AssembleFrames(blocks);
                            statistics[3]++;
                            if (response != null)
                            {
                                statistics[1]++;
                                if (PacketSent != null)
                                {
                                    PacketSent(this, response);
                                }
                            }
                            else
                            {
                                if (DebugInfo != null)
                                {
                                    DebugInfo(this, EncodedStrings.DecodeString(2182));
                                }
                            }
                        }
                    }
                    else
                    {
                        SendControlFrame(2);
                    }
                    break;
                case 3:
                    // The result is ignored; the call only records the peer's sequence number.
                    // Announcements are acked as a control exchange.
                    CheckSequence(ref frame, frameType);
                    statistics[10]++;
                    SendControlFrame(1);
                    break;
                case 4:
                    CheckSequence(ref frame, frameType);
                    statistics[11]++;
                    SendControlFrame(1);
                    break;
                case 0:
                    invalidFrameCount++;
                    // During a handshake, invalid frames are counted but get no NAK.
                    if (sendPhase != WorkerPhase.Await)
                    {
                        SendControlFrame(2);
                    }
                    break;
                default:
                    throw new Exception(EncodedStrings.DecodeString(2283));
            }
        }

        /// <summary>
        /// Writes a control frame to the item. Kinds 3 and 4 are announcements, sent only while the
        /// channel is not closed. Kind 1 is an ack and kind 2 a NAK; these depend on handshake
        /// progress. Any other kind throws.
        /// </summary>
        private void SendControlFrame(int kind)
        {
            IPayloadSource item = new RequestFrame();
            switch (kind)
            {
                case 3:
                    if (sendEnabled)
                    {
                        item.Payload = codec.CreateDataFrame();
                        statistics[13] = statistics[13] + (uint)item.Payload.Length;
                        dataItem.Bind(item);
                    }
                    break;
                case 4:
                    if (sendEnabled)
                    {
                        item.Payload = codec.CreateCommandFrame();
                        statistics[13] = statistics[13] + (uint)item.Payload.Length;
                        dataItem.Bind(item);
                    }
                    break;
                case 1:
                    // After the handshake, every ack is sent. During a handshake only one ack is
                    // allowed, and AwaitHandshake arms firstAckPending for it.
                    if (handshakeDone)
                    {
                        statistics[4]++;
                        item.Payload = codec.CreateAckFrame();
                        statistics[13] = statistics[13] + (uint)item.Payload.Length;
                        dataItem.Bind(item);
                    }
                    else if (firstAckPending)
                    {
                        firstAckPending = false;
                        statistics[4]++;
                        item.Payload = codec.CreateAckFrame();
                        statistics[13] = statistics[13] + (uint)item.Payload.Length;
                        dataItem.Bind(item);
                    }
                    break;
                case 2:
                    if (handshakeDone)
                    {
                        statistics[6]++;
                        item.Payload = codec.CreateNakFrame();
                        statistics[13] = statistics[13] + (uint)item.Payload.Length;
                        dataItem.Bind(item);
                    }
                    break;
                default:
                    throw new Exception(EncodedStrings.DecodeString(2283));
            }
            // The event is raised whether or not a frame was written, except during a handshake.
            if (BlockReceived != null)
            {
                if (sendPhase != WorkerPhase.Await)
                {
                    PayloadEventArgs args = new PayloadEventArgs();
                    args.Payload = item.Payload;
                    args.Offset = kind;
                    args.Length = 1;
                    BlockReceived(this, args);
                }
            }
        }

        /// <summary>
        /// Queues a packet for the send worker without waiting. Returns -8 for an empty payload or
        /// one longer than MaxMessageDataSize (with the default, 512 bytes passes and 513 fails),
        /// -7 if the link is not up, and 2 once the packet is queued.
        /// </summary>
        public int EnqueuePacket(Packet packet)
        {
            if (packet.Payload.Length < 1 || packet.Payload.Length > maxMessageDataSize)
            {
                return -8;
            }
            // Counted before the link check, so packets refused with -7 still add to counter 0.
            statistics[0]++;
            if (linkState == 1)
            {
                if (sendDelay != 0)
                {
                    // The delay runs on the caller's thread, inside any lock that caller holds.
                    Thread.Sleep((int)sendDelay);
                }
                sendBuffer.Standby.Enqueue(packet);
                if (PacketQueued != null)
                {
                    PacketQueued(this, packet);
                }
                return 2;
            }
            return -7;
        }

        /// <summary>
        /// Sends a request on channel 0 and blocks until HandleFrame assembles a reply. The lock
        /// serialises callers so that the shared response field belongs to a single request at a
        /// time.
        /// </summary>
        private int SendPacket(Packet request, out Packet reply, int replyTimeout)
        {
            lock (this)
            {
                request.Channel = 0;
                responseTime = 0;
                reply = null;
                // Cleared before queuing so that a reply assembled earlier is not taken for this
                // request's reply.
                response = null;
                int result = EnqueuePacket(request);
                if (result != 2)
                {
                    return result;
                }
                transferResult = 2;
                while (response == null)
                {
                    // responseTime is advanced by the timer, so replyTimeout is in milliseconds,
                    // accurate to about 10. A disposed timer (after Reset) also ends the wait with
                    // 1.
                    if (responseTime >= replyTimeout || timer == null)
                    {
                        return 1;
                    }
                    // SendLoop sets -2 here when a frame of this request runs out of retries.
                    if (transferResult != 2)
                    {
                        return transferResult;
                    }
                    Thread.Sleep(1);
                }
                reply = response;
                return 2;
            }
        }

        /// <summary>
        /// Same as SendPacket, but the request goes on channel 2.
        /// </summary>
        private int ReceivePacket(Packet request, out Packet reply, int replyTimeout)
        {
            lock (this)
            {
                request.Channel = 2;
                responseTime = 0;
                reply = null;
                response = null;
                int result = EnqueuePacket(request);
                if (result != 2)
                {
                    return result;
                }
                transferResult = 2;
                while (response == null)
                {
                    if (responseTime >= replyTimeout || timer == null)
                    {
                        return 1;
                    }
                    if (transferResult != 2)
                    {
                        return transferResult;
                    }
                    Thread.Sleep(1);
                }
                reply = response;
                return 2;
            }
        }

        /// <summary>
        /// Queues a request on channel 1 and returns EnqueuePacket's result without waiting for a
        /// reply.
        /// </summary>
        private int ExchangePacket(Packet request)
        {
            lock (this)
            {
                request.Channel = 1;
                return EnqueuePacket(request);
            }
        }

        /// <summary>
        /// Byte-array form of a blocking request. request must contain at least one element:
        /// request[0] throws IndexOutOfRangeException on an empty array before EnqueuePacket can
        /// return -8. The sequence is truncated to a byte, so 300 becomes 44.
        /// </summary>
        public int TransferBytes(int sequence, byte[] request, out byte[] reply, int replyTimeout)
        {
            Packet replyPacket = new Packet();
            Packet requestPacket = new Packet();
            byte firstByte = request[0];
            requestPacket.Sequence = (byte)sequence;
            requestPacket.Payload = request;
            int result = SendPacket(requestPacket, out replyPacket, replyTimeout);
            if (result != 2)
            {
                reply = null;
                return result;
            }
            // On success reply is the assembled payload; on any other result it is null.
            reply = replyPacket.Payload;
            return result;
        }

        /// <summary>
        /// Byte-array form of ReceivePacket, with the same preconditions and results as
        /// TransferBytes.
        /// </summary>
        public int TransferBytesPriority(int sequence, byte[] request, out byte[] reply, int replyTimeout)
        {
            Packet replyPacket = new Packet();
            Packet requestPacket = new Packet();
            byte firstByte = request[0];
            requestPacket.Sequence = (byte)sequence;
            requestPacket.Payload = request;
            int result = ReceivePacket(requestPacket, out replyPacket, replyTimeout);
            if (result != 2)
            {
                reply = null;
                return result;
            }
            reply = replyPacket.Payload;
            return result;
        }

        public int Send(int sequence, IPayloadTarget request, IPayloadTarget reply, int replyTimeout)
        {
            Packet requestPacket = new Packet();
            requestPacket.Sequence = (byte)sequence;
            requestPacket.Payload = request.Payload;
            Packet replyPacket = new Packet();
            int result = SendPacket(requestPacket, out replyPacket, replyTimeout);
            // replyPacket is null on every failure path, so reply is only filled in when the
            // request succeeds.
            if (reply != null && replyPacket != null)
            {
                reply.Payload = replyPacket.Payload;
            }
            return result;
        }

        public int Receive(int sequence, IPayloadTarget request, IPayloadTarget reply, int replyTimeout)
        {
            Packet requestPacket = new Packet();
            requestPacket.Sequence = (byte)sequence;
            requestPacket.Payload = request.Payload;
            Packet replyPacket = new Packet();
            int result = ReceivePacket(requestPacket, out replyPacket, replyTimeout);
            if (reply != null)
            {
                if (replyPacket != null)
                {
                    reply.Payload = replyPacket.Payload;
                }
            }
            return result;
        }

        /// <summary>
        /// Fire-and-forget form: returns 2 once the request is queued, or EnqueuePacket's error
        /// code.
        /// </summary>
        public int Exchange(int sequence, IPayloadTarget request)
        {
            Packet requestPacket = new Packet();
            requestPacket.Sequence = (byte)sequence;
            requestPacket.Payload = request.Payload;
            return ExchangePacket(requestPacket);
        }

        /// <summary>
        /// Reads one counter; each StatisticKind value is an index into statistics.
        /// </summary>
        public uint GetStatistic(MessageChannel.StatisticKind kind)
        {
            return statistics[(int)kind];
        }

        /// <summary>
        /// Builds a two-column table with one row per counter, all 14 of them, in index order 0–7,
        /// 10, 11, 8, 9, 13, 12. Column and row names come from decoded strings.
        /// </summary>
        public DataTable BuildStatisticsTable()
        {
            DataTable table = new DataTable();
            table.TableName = EncodedStrings.DecodeString(78957);
            table.Columns.Add(EncodedStrings.DecodeString(17568));
            table.Columns.Add(EncodedStrings.DecodeString(17577));
            DataRow queuedRow = table.NewRow();
            queuedRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(78974);
            queuedRow[EncodedStrings.DecodeString(17577)] = statistics[0];
            table.Rows.Add(queuedRow);
            DataRow assembledRow = table.NewRow();
            assembledRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79015);
            assembledRow[EncodedStrings.DecodeString(17577)] = statistics[1];
            table.Rows.Add(assembledRow);
            DataRow fragmentsRow = table.NewRow();
            fragmentsRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79050);
            fragmentsRow[EncodedStrings.DecodeString(17577)] = statistics[2];
            table.Rows.Add(fragmentsRow);
            DataRow blocksRow = table.NewRow();
            blocksRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79087);
            blocksRow[EncodedStrings.DecodeString(17577)] = statistics[3];
            table.Rows.Add(blocksRow);
            DataRow acksRow = table.NewRow();
            acksRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79118);
            acksRow[EncodedStrings.DecodeString(17577)] = statistics[4];
            table.Rows.Add(acksRow);
            DataRow endOfTransferRow = table.NewRow();
            endOfTransferRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79137);
            endOfTransferRow[EncodedStrings.DecodeString(17577)] = statistics[5];
            table.Rows.Add(endOfTransferRow);
            DataRow nacksRow = table.NewRow();
            nacksRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79164);
            nacksRow[EncodedStrings.DecodeString(17577)] = statistics[6];
            table.Rows.Add(nacksRow);
            DataRow cancelRow = table.NewRow();
            cancelRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79183);
            cancelRow[EncodedStrings.DecodeString(17577)] = statistics[7];
            table.Rows.Add(cancelRow);
            DataRow syncRow = table.NewRow();
            syncRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79210);
            syncRow[EncodedStrings.DecodeString(17577)] = statistics[10];
            table.Rows.Add(syncRow);
            DataRow resyncRow = table.NewRow();
            resyncRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79275);
            resyncRow[EncodedStrings.DecodeString(17577)] = statistics[11];
            table.Rows.Add(resyncRow);
            DataRow retransmitRow = table.NewRow();
            retransmitRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79340);
            retransmitRow[EncodedStrings.DecodeString(17577)] = statistics[8];
            table.Rows.Add(retransmitRow);
            DataRow sequenceErrorsRow = table.NewRow();
            sequenceErrorsRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79367);
            sequenceErrorsRow[EncodedStrings.DecodeString(17577)] = statistics[9];
            table.Rows.Add(sequenceErrorsRow);
            DataRow totalBytesRow = table.NewRow();
            totalBytesRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79406);
            totalBytesRow[EncodedStrings.DecodeString(17577)] = statistics[13];
            table.Rows.Add(totalBytesRow);
            DataRow blockBytesRow = table.NewRow();
            blockBytesRow[EncodedStrings.DecodeString(17568)] = EncodedStrings.DecodeString(79441);
            blockBytesRow[EncodedStrings.DecodeString(17577)] = statistics[12];
            table.Rows.Add(blockBytesRow);
            return table;
        }

        public void ResetStatistic(MessageChannel.StatisticKind kind)
        {
            statistics[(int)kind] = 0;
        }

        public void ResetStatistics()
        {
            for (int index = 0; index < statistics.Length; index++)
            {
                statistics[index] = 0;
            }
        }

        /// <summary>
        /// Upper limit on the payload size EnqueuePacket accepts; a value of 0 is stored as 1.
        /// </summary>
        public uint MaxMessageDataSize
        {
            get
            {
                return maxMessageDataSize;
            }
            set
            {
                if (value < 1)
                {
                    maxMessageDataSize = 1;
                }
                else
                {
                    maxMessageDataSize = value;
                }
            }
        }

        /// <summary>
        /// Stored in the codec's Address rather than the maxBlockDataSize field; a value of 0 is
        /// stored as 1.
        /// </summary>
        public uint MaxBlockDataSize
        {
            get
            {
                return codec.Address;
            }
            set
            {
                if (value < 1)
                {
                    codec.Address = 1;
                }
                else
                {
                    codec.Address = value;
                }
            }
        }

        /// <summary>
        /// How long, in milliseconds, the send worker waits for an ack before retransmitting. It
        /// also scales the timer's announcement and idle intervals.
        /// </summary>
        public uint Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

        public uint SendDelay
        {
            get
            {
                return sendDelay;
            }
            set
            {
                sendDelay = value;
            }
        }

        /// <summary>
        /// Number of retransmissions per frame before -2 is reported. It also scales the timer's
        /// announcement and idle intervals.
        /// </summary>
        public byte MaxRetries
        {
            get
            {
                return maxRetries;
            }
            set
            {
                maxRetries = value;
            }
        }

        public IDataItem Status
        {
            get
            {
                return dataItem;
            }
        }

        /// <summary>
        /// Returns the current link state, 1 when up and 0 when down.
        /// </summary>
        public int Flush()
        {
            return linkState;
        }

        public bool EncodingEnabled
        {
            get
            {
                return codec.UseSequence;
            }
            set
            {
                codec.UseSequence = value;
            }
        }

        /// <summary>
        /// Setting the state also sets sequence encoding: Inactive turns it on, Active turns it
        /// off. This matches what AwaitHandshake does after the peer's announcement.
        /// </summary>
        public OnOffMode State
        {
            get
            {
                return state;
            }
            set
            {
                switch (value)
                {
                    case OnOffMode.Inactive:
                        EncodingEnabled = true;
                        break;
                    case OnOffMode.Active:
                        EncodingEnabled = false;
                        break;
                }
                state = value;
            }
        }

        public bool RetryEnabled
        {
            get
            {
                return retryEnabled;
            }
            set
            {
                retryEnabled = value;
            }
        }

        /// <summary>
        /// Closing forces linkState to 1 and clears sendEnabled, so announcements stop while the
        /// handshake and link waits can end. Reopening sets sendEnabled again, but linkState stays
        /// as it was.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return closed;
            }
            set
            {
                closed = value;
                if (closed)
                {
                    linkState = 1;
                    if (DebugInfo != null)
                    {
                        DebugInfo(this, EncodedStrings.DecodeString(79470));
                    }
                }
                sendEnabled = !closed;
            }
        }

        public delegate void MessageEventHandler(object sender, PayloadEventArgs e);
        public delegate void PacketEventHandler(object sender, Packet e);
        public delegate void DebugInfoHandler(object sender, string debugInfo);
        private uint sendDelay;
        private OnOffMode state;
        private byte retryCount;
        private bool receiveStarted;
        private bool blockAcknowledged;
        private int invalidFrameCount;
        private WorkerPhase receivePhase;
        private WorkerPhase sendPhase;
        private int connectionMode;
        /// <summary>
        /// Type of the most recently handled frame. Waiters reset it to 0 so they can detect the
        /// next frame.
        /// </summary>
        private int lastFrameType;
        private uint idleTime;
        private uint handshakeTime;
        private uint syncTime;
        private uint ackWaitTime;
        private uint responseTime;
        private int lastSequence;
        private bool firstAckPending;
        private bool noAckMode;
        /// <summary>
        /// 0 means the link is down and SendLoop must reconnect; 1 means it is up and packets may
        /// be queued.
        /// </summary>
        private int linkState;
        private IDataItem dataItem;
        private Thread receiveThread;
        private Thread sendThread;
        private ChecksumCalculator2 validator;
        private DoubleBuffer receiveBuffer;
        private DoubleBuffer sendBuffer;
        private IPayloadSource receivedChunk;
        private IPayloadSource outgoingFrame;
        private Packet response;
        private Packet currentPacket;
        private FrameCodec codec;
        private TimerCallback timerCallback;
        private Timer timer;
        private bool skipNextUpdate;
        private bool sequenceSynced;
        private bool closed;
        private uint maxBlockDataSize = 512;
        private uint maxMessageDataSize = 512;
        private uint timeout = 200;
        private byte maxRetries = 5;
        private bool retryEnabled = true;
        private int handshakeTimeout = 10000;
        private int transferResult = 2;
        /// <summary>
        /// Starts true, so acks and NAKs are sent normally in modes that never run a handshake.
        /// </summary>
        private bool handshakeDone = true;
        private bool sendEnabled = true;
        /// <summary>
        /// Blocks verified and in sequence, waiting to be assembled into the next reply.
        /// </summary>
        private List<byte[]> blocks = new List<byte[]>();
        private List<byte> receivedBytes = new List<byte>();
        /// <summary>
        /// One counter per StatisticKind value, 14 in all.
        /// </summary>
        private uint[] statistics = new uint[14];
        /// <summary>
        /// Names the indices of statistics for GetStatistic and ResetStatistic.
        /// </summary>
        public enum StatisticKind
        {
            PacketsQueued = 0,
            PacketsAssembled,
            FragmentsReceived,
            BlocksReceived,
            AcksSent,
            EndOfTransferCount,
            NacksSent,
            CancelCount,
            RetransmitCount,
            SequenceErrors,
            SyncRequests,
            ResyncRequests,
            BlockBytes,
            TotalBytes
        }

        private enum LinkPhase
        {
            Closed = 0,
            Opening,
            Open
        }

        /// <summary>
        /// Phases for both workers. Pause, the default value, is where each worker starts.
        /// </summary>
        private enum WorkerPhase
        {
            Pause = 0,
            Poll,
            Dispatch,
            Await
        }

    }
}
