/*
 * Sends request telegrams over a message channel and blocks the caller until the channel's receive
 * handler has assembled a reply. Incoming bytes are kept only while a command is running. They
 * build up in a shared buffer until a whole frame is present. The handler then either stores the
 * parsed reply or collects file reply blocks, and it sets a ManualResetEvent that the waiting call
 * is blocked on. A lock lets only one command run at a time. Each command resets the event and
 * clears the running flag when it finishes, whether it succeeds or fails.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.FC.FileSystem;
using GARDEZO.Core.Transport.FC.Parameter;
using GARDEZO.Core.Transport.FC.Protocol;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace App
{
    public class FcProtocol : IFcProtocol, IDisposable
    {

        #region member fields
        
        private IMessageChannel m_ioDriver;

        private readonly ILogger m_logger;
        
        /// <summary>
        /// Stays set once signalled, so every command must Reset it before the next wait.
        /// </summary>
        private readonly ManualResetEvent m_waitForResponse;

        #endregion

        /// <summary>
        /// Subscribes at once, so the handler runs on whatever thread the channel raises
        /// DataReceived from.
        /// </summary>
        public FcProtocol(IMessageChannel ioDriver, ILogger logger)
        {
            m_logger = logger;
            m_waitForResponse = new ManualResetEvent(false);

            m_ioDriver = ioDriver;
            m_ioDriver.DataReceived += IoDriver_OnDataReceived;
        }


        #region IoDriver_OnDataReceived

        /// <summary>
        /// Runs once per received chunk. A chunk may hold part of a frame or several frames, so
        /// bytes build up in m_defaultResponseBuffer across calls. Each call either returns to wait
        /// for more bytes or handles what the buffer holds in one pass.
        /// </summary>
        private void IoDriver_OnDataReceived(IMessageChannel sender, byte[] buffer)
        {
            // Bytes that arrive when no command is waiting are dropped without being buffered.
            if (!m_executingCommand)
                return;

            foreach (var b in buffer)
            {
                m_defaultResponseBuffer.Add(b);
            }

            while (true)
            {
                // A leading byte of 3 marks a frame that is handled as file blocks or a read
                // parameter reply. Its first frame (byte 1 plus 2 bytes) is kept until it has
                // fully arrived.
                if (m_defaultResponseBuffer[0] == 3)
                {
                    // The snapshot taken next is the whole buffer, so it may hold more than this
                    // first frame.
                    if (m_defaultResponseBuffer.Count < 2 || m_defaultResponseBuffer.Count < m_defaultResponseBuffer[1] + 2)
                        return;
                    var tlg = m_defaultResponseBuffer.ToArray();
                    m_defaultResponseBuffer.Clear();
                    var header = new TelegramFrame(tlg, 0, false);
                    // File telegrams are accepted even when the header check fails. Any other
                    // function must pass the check. If it fails, the response is nulled and the
                    // waiter is woken, so the waiting call fails at once instead of waiting out
                    // its timeout.
                    if (header.Function != TelegramFrame.FunctionCode.FileTelegram && !header.IsValid)
                    {
                        m_response = null;
                        m_lastTotalNrOfReceivedPackage++;
                        m_waitForResponse.Set();
                        throw new ArgumentException("Unexpected file block command");
                    }
                    var header2 = header.Function;
                    switch (header2)
                    {
                        case TelegramFrame.FunctionCode.FileTelegram:
                        {
                            var index = 0;
                            // Walks the blocks packed back to back in the snapshot. For example, a
                            // 10-byte snapshot whose first block has length byte 4 gives a 6-byte
                            // block. If the remaining 4 bytes carry length byte 5, they need 7
                            // bytes, so those 4 go back into the buffer for the next chunk.
                            while (index < tlg.Length)
                            {
                                if (tlg.Length - index > 0)
                                {
                                    if (tlg.Length - index < 2 || tlg.Length - index < tlg[index + 1] + 2)
                                    {
                                        m_defaultResponseBuffer.AddRange(EndianBitConverter.GetSubArray(tlg, index, tlg.Length - index));
                                        break;
                                    }
                                }
                                var fileTelegram = new FileReplyBlock(tlg, index, false);
                                m_dataBlockCollection.Add(fileTelegram);
                                index += fileTelegram.TelegramByteLength;
                            }

                            // The waiter is woken only when the count reaches the burst size
                            // exactly. With fewer blocks it waits until its timeout.
                            if (m_dataBlockCollection.Count == m_noOfTelegramsInBurst)
                                m_waitForResponse.Set();
                            break;
                        }
                        case TelegramFrame.FunctionCode.ReadParameter:
                            // The whole snapshot becomes the reply for the legacy
                            // ExecuteParameterCommand overload.
                            m_response = new ParameterBlockList(tlg, 0, false);
                            m_waitForResponse.Set();
                            break;
                        default:
                            throw new NotImplementedException($"Type: {header.Function} is not implemented");
                    }
                    break;
                }
                // When only one byte has arrived, the frame length is not known yet, so the code
                // waits for at least 16 bytes. Otherwise the frame is length byte + 2 bytes: bytes
                // 0x05, 0x04 mean 6 bytes in all.
                var length = 16;
                if (m_defaultResponseBuffer.Count > 1)
                    length = m_defaultResponseBuffer[1] + 2;

                if (m_defaultResponseBuffer.Count < length)
                    return;

                // Any leading byte other than 3 is parsed as the reply for the
                // IParameterCommandBlock overload, taken from the whole buffer.
                m_response = new ParameterResponseTelegram(m_defaultResponseBuffer.ToArray(), 0, false);
                m_defaultResponseBuffer.Clear();
                m_waitForResponse.Set();
                break;
            }
        }

        #endregion
        
        #region IFcProtocol

        /// <summary>
        /// Tries up to three times. An invalid reply or a TimeoutException leads to a retry. Any
        /// other exception, such as a reply of the wrong type, goes straight to the caller. After
        /// the third failure a TimeoutException reports the attempt count.
        /// </summary>
        public IParameterResponseBlock ExecuteParameterCommand(IParameterCommandBlock telegram, int timeoutInMs)
        {
            const int attempts = 3;
            for (var i = 0; i < attempts; i++)
            {
                try
                {
                    var parameterResponse = ExecuteInternal<ParameterResponseTelegram>(telegram, timeoutInMs);
                    if (parameterResponse == null)
                    {
                        m_logger.ErrorWithFormat("Parameter response timeout.");
                        continue;
                    }
                    if (parameterResponse.IsValid)
                        return parameterResponse;
                    m_logger.ErrorWithFormat("Response is not valid.");
                }
                catch (TimeoutException)
                {
                    // Ignore timeout and retry
                    m_logger.ErrorWithFormat("No response for query.");
                }
            }
            throw new TimeoutException($"{attempts} failed attempts to communicate with device.");
        }

        /// <summary>
        /// Makes a single attempt with no retry. The reply must match the header of the request
        /// that was sent, or an Exception is thrown.
        /// </summary>
        public ILegacyParameterTelegram ExecuteParameterCommand(ILegacyParameterTelegram telegram, int timeoutInMs)
        {
            var response = ExecuteInternal<ParameterBlockList>(telegram, timeoutInMs);
            if (!response.MatchesHeader(telegram as LegacyParameterTelegram))
                throw new Exception("Response is not valid.");
            return response;
        }

        /// <summary>
        /// Starts from 130, so the first call returns 131. After 255 the byte wraps to 0, which is
        /// skipped, so the sequence goes on with 1 and never yields 0.
        /// </summary>
        public byte GetRequestRef()
        {
            m_requestSequenceNumber++;
            if (m_requestSequenceNumber == 0)
                m_requestSequenceNumber = 1;
            return m_requestSequenceNumber;
        }

        /// <summary>
        /// The lock keeps a second caller from clearing the shared buffer or the response while a
        /// reply is still arriving for the first.
        /// </summary>
        private T ExecuteInternal<T>(ITelegram telegram, int timeoutInMs) where T : class
        {
            lock (m_syncObject)
            {
                // A timeout of zero or less falls back to 4000.
                if (timeoutInMs <= 0)
                    timeoutInMs = DefaultParameterResponseTimeoutInMs;
                // Set before Transmit, so reply bytes that arrive right after sending are not
                // dropped by the handler.
                m_executingCommand = true;
                try
                {
                    m_response = null;
                    m_defaultResponseBuffer.Clear();
                    
                    m_logger.DebugWithFormat("Sending out parameter request");
                    m_ioDriver.Transmit(telegram.BinaryData);
                    var watch = Stopwatch.StartNew();
                    // The return value of WaitOne is ignored. Success is judged only by whether
                    // the handler stored a response.
                    m_waitForResponse.WaitOne(timeoutInMs);
                    watch.Stop();
                    if (m_response == null)
                        throw new TimeoutException($"OperationTimeout: Waited for: {watch.ElapsedMilliseconds} milliseconds.");
                    // A reply of the other type, such as one parsed from a different leading byte,
                    // fails the cast and is reported as an unexpected notification.
                    var response = m_response as T;
                    if (response == null)
                        throw new Exception($"Expected response did not arrive. Notification telegram found {watch.ElapsedMilliseconds} milliseconds.");
                    return response;
                }
                finally
                {
                    // Runs on every exit path, so a late signal or a thrown error does not leave
                    // the event set for the next command.
                    m_waitForResponse.Reset();
                    m_executingCommand = false;
                }
            }
        }

        /// <summary>
        /// Each request is followed by the padding bytes below. The call returns as soon as
        /// noOfTelegramsInBurst blocks (10 by default) have arrived. It also returns once the
        /// timeout (4000 when 0 or less) runs out.
        /// </summary>
        public IList<IFileBlock> ExecuteBinaryCommand(IFileSystemBlock telegram, byte noOfTelegramsInBurst = 10, int timeoutInMs = 0)
        {
            lock (m_syncObject)
            {
                if (timeoutInMs <= 0)
                    timeoutInMs = DefaultParameterResponseTimeoutInMs;
                m_executingCommand = true;
                m_noOfTelegramsInBurst = noOfTelegramsInBurst;
                try
                {
                    m_defaultResponseBuffer.Clear();
                    m_dataBlockCollection.Clear();
                    m_logger.DebugWithFormat("Sending out parameter request");
                    
                    var messageToSend = EndianBitConverter.ConcatBytes(new byte[][] { telegram.BinaryData, CommandTelegramLastPackEndDummy });
                    
                    m_ioDriver.Transmit(messageToSend);
                    var watch = Stopwatch.StartNew();
                    m_waitForResponse.WaitOne(timeoutInMs);
                    watch.Stop();
                    // A burst that timed out with at least one block still returns those blocks.
                    // Only an empty result throws.
                    if (m_dataBlockCollection.Count == 0)
                        throw new TimeoutException($"OperationTimeout: Waited for: {watch.ElapsedMilliseconds} milliseconds.");
                    // A copy of the shared field is returned, so the next binary command does not clear it.
                    return new List<IFileBlock>(m_dataBlockCollection);
                }
                finally
                {
                    m_waitForResponse.Reset();
                    m_executingCommand = false;
                }
            }
        }

        /// <summary>
        /// Unsubscribes and drops the channel reference without disposing the channel. A second
        /// call returns at the null check.
        /// </summary>
        public void Dispose()
        {
            if (m_ioDriver == null)
                return;
            m_ioDriver.DataReceived -= IoDriver_OnDataReceived;
            m_ioDriver = null;
        }

        #endregion

        #region member fields

        /// <summary>
        /// Changed only by GetRequestRef.
        /// </summary>
        private byte m_requestSequenceNumber = 130;

        /// <summary>
        /// Appended after every binary command's data before it is transmitted.
        /// </summary>
        private readonly byte[] CommandTelegramLastPackEndDummy = 
        {
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff, 0xff, 0xff,
            0xff, 0xff, 0xff
        };

        private const int DefaultParameterResponseTimeoutInMs = 4000;

        /// <summary>
        /// Written on the calling thread and read on the thread that raises DataReceived, hence
        /// volatile.
        /// </summary>
        private volatile bool m_executingCommand = false;

        private ulong m_lastTotalNrOfReceivedPackage = 0;

        private readonly object m_syncObject = new object();

        /// <summary>
        /// Filled by the receive handler and cleared at the start of each binary command.
        /// </summary>
        private IList<IFileBlock> m_dataBlockCollection = new List<IFileBlock>();

        /// <summary>
        /// Holds whichever reply type the handler last parsed. ExecuteInternal casts it to the type
        /// the caller expects.
        /// </summary>
        private object m_response;

        private IFileRequestBlock m_lastBlock;

        /// <summary>
        /// The block count at which the handler wakes the waiting binary command.
        /// </summary>
        private byte m_noOfTelegramsInBurst;
        
        /// <summary>
        /// Keeps partial frames between DataReceived calls. Each command clears it before
        /// transmitting.
        /// </summary>
        private readonly List<byte> m_defaultResponseBuffer = new List<byte>();

        #endregion

    }
}
