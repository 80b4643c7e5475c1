using System;
using System.Linq;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI;
using System.Threading;

namespace App
{
    /// <summary>
    /// Implementing task of synchronous transport layer communication between different layers.
    /// </summary>
    public class SyncProtocolAdapter : ISyncDeviceProtocol

    {
        /// <summary>
        /// Declaration of asynchronous transport layer that represents base of current synchronous layer.
        /// </summary>
        private readonly IAsyncDeviceProtocol protocol;
            
        /// <summary>
        /// Default timeout of current synchronous transport layer.
        /// </summary>
        private readonly int defaultTimeout;

        /// <summary>
        /// Answer of synchronous transport layer to be set.
        /// </summary>
        private IDeviceProtocolMessage answer = null;

        /// <summary>
        /// HMI message object of answer.
        /// </summary>
        private IDeviceProtocolMessage hmiAnswerObject = null;
        
        /// <summary>
        /// Manual reset event for synchronous layer answer.
        /// </summary>
        private readonly ManualResetEvent AnswerMre;

        /// <summary>
        /// Lock object serializing the requests of this layer.
        /// </summary>
        private readonly object Locker = new object();

        /// <summary>
        /// Constructor of synchronous transport layer communication.
        /// </summary>
        /// <param name="protocol">Asynchronous transport layer equivalent of current synchronous transport layer.</param>
        /// <param name="defaultTimeout">Default timeout of current layer.</param>
        public SyncProtocolAdapter(IAsyncDeviceProtocol protocol, int defaultTimeout)
        {
            // The adapter keeps the asynchronous layer for its whole life and disposes it only
            // through Release.
            this.protocol = protocol;

            // Subscribing here means every answer from the asynchronous layer reaches this
            // adapter, even when no request is waiting.
            this.protocol.DataReceived += Protocol_DataReceived;

            this.defaultTimeout = defaultTimeout;

            this.AnswerMre = new ManualResetEvent(false);
        }

        /// <summary>
        /// Handler of answer from asynchronous transport layer.
        /// </summary>
        /// <param name="hmiProtocol">HMI protocol that manages communication between upper and current transport layer.</param>
        /// <param name="inMessage">Message of HMI protocol.</param>
        private void Protocol_DataReceived(IAsyncDeviceProtocol hmiProtocol, IDeviceProtocolMessage inMessage)
        {
            // A null target means no request is waiting, so answers arriving outside a call or
            // after a timeout are dropped.
            if (hmiAnswerObject != null) 
            {
                // An answer matches only when it refers to the very same Object instance as the
                // request; an equal but separate object will not match.
                if (hmiAnswerObject.Object == inMessage.Object)
                {
                    this.answer = inMessage;
                    // Clearing the target makes later answers with the same Object be ignored
                    // until the next request sets it again.
                    hmiAnswerObject = null;
                    AnswerMre.Set();
                }
            }
        }

        /// <summary>
        /// First transport layer communication connection command.
        /// </summary>
        public void Connect() => protocol.Connect();
        
        /// <summary>
        /// Current transport layer protocol state <see cref="ProtocolState"/>.
        /// </summary>
        public ProtocolState State => protocol.State;

        /// <summary>
        /// HMI protocol communicator read command with read answer.
        /// </summary>
        /// <param name="outMessage">Output message to be sent.</param>
        /// <param name="inMessage">Received message in response to sent message.</param>
        /// <param name="timeout">Timeout for message answer in case of no communication.</param>
        public void SendRead(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0)
        {
            // Only one request may wait at a time, because answer, target and event are shared by
            // all calls.
            lock (Locker)
            {
                try
                {
                    // A zero timeout means the constructor default; a negative value is passed
                    // straight to WaitOne.
                    if (timeout == 0)
                    {
                        timeout = this.defaultTimeout;
                    }
                    // Clearing the answer first lets a null after the wait be read as a timeout.
                    this.answer = null;
                    // The target is set before the send, so an answer that arrives at once is
                    // still matched.
                    this.hmiAnswerObject = outMessage;
                    this.protocol.SendRead(outMessage);
                    // The result of WaitOne is not checked; success is decided by whether answer
                    // was set.
                    AnswerMre.WaitOne(timeout);
                    if (this.answer == null)
                    {
                        throw new System.TimeoutException(@"Message timeout");
                    }
                    else
                    {
                        inMessage = this.answer;
                    }
                }
                finally
                {
                    // Resetting in finally leaves the event unsignalled for the next call, whether
                    // the wait ended by answer, timeout or exception.
                    this.hmiAnswerObject = null;
                    AnswerMre.Reset();
                }
            }
        }

        /// <summary>
        /// HMI protocol communicator write command with write answer.
        /// </summary>
        /// <param name="outMessage">Output message to be written.</param>
        /// <param name="inMessage">Answer to sent write message.</param>
        /// <param name="timeout">Timeout of answer to have no timeout error.</param>
        public void SendWriteWithResponse(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0)
        {
            lock (Locker)
            {
                try
                {
                    if (timeout == 0)
                    {
                        timeout = this.defaultTimeout;
                    }
                    this.answer = null;
                    this.hmiAnswerObject = outMessage;
                    this.protocol.SendWriteWithResponse(outMessage);
                    // This wait follows the same rules as in SendRead: the event only wakes the
                    // call, and a null answer means timeout.
                    AnswerMre.WaitOne(timeout);
                    
                    if (this.answer == null) 
                    {
                        throw new System.TimeoutException($"Message timeout");
                    }
                    inMessage = this.answer;
                }
                finally
                {
                    this.hmiAnswerObject = null;
                    AnswerMre.Reset();
                }
            }
        }

        /// <summary>
        /// HMI protocol communicator write command without write answer.
        /// </summary>
        /// <param name="outMessage">Output message to be written.</param>
        public void SendWrite(IDeviceProtocolMessage outMessage)
        {
            // The lock only orders this send against other calls; no answer is awaited.
            lock (Locker )
            {
                this.protocol.SendWrite(outMessage);
            }
        }
            
        /// <summary>
        /// Releases the resources of the underlying asynchronous transport layer.
        /// </summary>
        public void Release() => this.protocol.Dispose();
    }
}
