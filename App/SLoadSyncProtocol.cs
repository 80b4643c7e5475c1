/*
 * Gives blocking request-and-reply calls over an asynchronous S-load protocol. Every received byte
 * is queued and a manual-reset event is set; Send, SendAndReceive and Read take a shared lock,
 * clear or consume the queue, and may wait on the event. Sync keeps sending a fixed pattern until
 * the reply byte equals (int)ConsoleKey.D0, which is 48, the ASCII '0'. Baud rate changes go
 * straight to the serial link.
 */
using System.Diagnostics;
using System.Threading;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.SLoad;

namespace App
{
    public class SLoadSyncProtocol : ISLoadSyncProtocol
    {
	    public const int DefaultTimeout = 8000;

        readonly ISLoadAsyncProtocol    asyncProtocol;
        readonly ISerialDataLink        dataLink;
        readonly GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask;
        readonly GARDEZO.Core.Common.Logger.ILogger                   logger;
        readonly int                    responseTimeout;
        readonly SynchronizedQueue<byte> receivedBytes;
        readonly ManualResetEvent       dataReceivedEvent;
        readonly object                 syncRoot = new object();

	    public SLoadSyncProtocol(ISLoadAsyncProtocol asyncProtocol,
		                                      ISerialDataLink dataLink,
		                                      GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask,
		                                      GARDEZO.Core.Common.Logger.ILogger logger,
		                                      int responseTimeout = 0)
        {
            this.asyncProtocol = asyncProtocol;
            this.dataLink = dataLink;
            this.currentTask = currentTask;
            this.logger = logger;
            this.responseTimeout = responseTimeout;
            receivedBytes = new SynchronizedQueue<byte>();
	        dataReceivedEvent = new ManualResetEvent(false);

            this.asyncProtocol.DataReceived += OnDataReceived;
        }


        private static readonly byte[] SyncPattern = {0x55, 0xAA, 0xCC};

        public bool ChangeBaudRate(int baudRate)
        {
            return dataLink.ChangeBaudRate(baudRate);
        }

        /// <summary>
        /// This handler takes no lock, so bytes can still arrive while SendAndReceive or Read holds
        /// syncRoot and waits on the event.
        /// </summary>
        void OnDataReceived(ISLoadAsyncProtocol sender, byte[] data)
        {
            foreach (var @byte in data)
            {
                receivedBytes.Enqueue(@byte);
            }

            var result = dataReceivedEvent.Set();
        }


        /// <summary>
        /// Each pass sends the pattern, which clears the queue, waits one Delay step and does a
        /// non-blocking Read, so a reply only counts if it is queued before that Read; returns
        /// false once timeout has elapsed.
        /// </summary>
        public bool Sync(int timeout = DefaultTimeout)
        {
            var timestamp = new Stopwatch();

            timestamp.Start();

            var start = timestamp.ElapsedMilliseconds;

            do
            {

                Send(SyncPattern);
                currentTask.Delay(1);
                
                var result = Read();

                if (result.HasValue &&
                    result.Value == (int)System.ConsoleKey.D0)
                {
                    return true;
                }

            } while (timestamp.ElapsedMilliseconds - start < timeout);

            return false;
        }

        public void Send(byte[] message)
        {
            lock (syncRoot)
            {
                receivedBytes.Clear();

                asyncProtocol.Transmit(message);
            }
        }

        /// <summary>
        /// Timeout 0 falls back to responseTimeout, and to 8000 if that is also 0. The event is
        /// reset before transmitting so an earlier signal cannot end the wait; only the first reply
        /// byte is returned, any others stay queued for Read, and an empty queue after the wait
        /// throws TimeoutException.
        /// </summary>
        public byte? SendAndReceive(byte[] message, int timeout = 0)
        {
            lock (syncRoot)
            {
                if (timeout == 0)
                {
                    timeout = responseTimeout == 0 ? DefaultTimeout : responseTimeout;
                }

                receivedBytes.Clear();

                dataReceivedEvent.Reset();

                asyncProtocol.Transmit(message);
               
                dataReceivedEvent.WaitOne(timeout);

                if (receivedBytes.Count == 0)
                {
                    throw new System.TimeoutException("No data response");
                }

                return receivedBytes.Dequeue();
            }
        }

        /// <summary>
        /// With the default timeout of 0 this never blocks and returns null when the queue is
        /// empty; a positive timeout waits for new data only if nothing is queued.
        /// </summary>
        public byte? Read(int timeout = 0)
        {
            lock (syncRoot)
            {
                if (timeout > 0)
                {
                    if (receivedBytes.Count == 0)
                    {
                        var reset = dataReceivedEvent.Reset();
                        var signaled = dataReceivedEvent.WaitOne(timeout);
                    }
                }

                return receivedBytes.Count > 0 ? receivedBytes.Dequeue() : (byte?) null;
            }
        }
    }
}
