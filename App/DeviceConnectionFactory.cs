/*
 * Detects which protocol a data link speaks from its first received bytes, and wraps a link as a
 * device connection. ProtocolDetector2 subscribes to the link's DataReceived in Start and buffers
 * incoming bytes. It inspects the byte after a start byte, and once it decides, it unsubscribes
 * and raises ProtocolDetected with its name, the link and the outcome. DeviceConnectionBase holds
 * the link, timeout, logger and optional bus selector, and ReConnect chooses a timeout before
 * handing off to each subclass's ConnectWithTimeout. The FC and DDCP variants connect the link and
 * poll its state every 10 ms until it is connected or the timeout runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    /// <summary>
    /// Setters are internal, so code outside this assembly can only read these values.
    /// </summary>
    public class DiscoveryResult : IDiscoveryResult
    {
        public bool MediaInUse { get; internal set; }
        public string Name { get; internal set; }


        public string SerialNumber { get; internal set; }


        public DeviceType DeviceType { get; internal set; }

        public MediaType MediaType { get; internal set; }

        public string DataLinkIdentification {get;internal set; }

        public string ConnectionString { get;  internal set; }
    }

    /// <summary>
    /// Call order is: construct, subscribe to ProtocolDetected, then Start. The detector keeps the
    /// link and disposes it in Dispose.
    /// </summary>
    public class ProtocolDetector2 : IDisposable
    {
        private enum FrameCode
        {
            Ack = 6,
            Nak = 21,
            StartByte = 16,
            DdcpMarker = 22,
            Reserved17 = 17,
            Reserved18 = 18,
            Stx = 2
        }

        private IDataLink m_dataLink;
        /// <summary>
        /// Holds received bytes across DataReceived calls until CheckProtocol inspects them and
        /// clears the buffer.
        /// </summary>
        private readonly List<Byte> m_buffer = new List<byte>();

        private ReadOutcome m_detectedProtocol;
        private readonly ILogger m_logger;
        private string m_name;
        private ConnectionEventHandler m_callback;
        /// <summary>
        /// Counts inspected frames whose second byte is DdcpMarker, and is never reset, so the
        /// count spans every chunk received.
        /// </summary>
        private int m_errorCounter;

        public ProtocolDetector2(IDataLink dataLink, string name, ILogger logger)
        {
            m_dataLink = dataLink;
            Name = name;
            m_logger = logger;
        }

        public ReadOutcome DetectedProtocol
        {
            get { return m_detectedProtocol; }
            private set { m_detectedProtocol = value; }
        }

        public string Name
        {
            get { return m_name; }
            private set { m_name = value; }
        }

        /// <summary>
        /// Lock-free subscription: read the current delegate, build the combined or reduced
        /// delegate, and swap it in only if m_callback still holds what was read, otherwise retry
        /// with the newer value. Without the loop, two threads subscribing at once could each
        /// overwrite the other's handler.
        /// </summary>
        public event ConnectionEventHandler ProtocolDetected
        {
            add
            {
                var oldHandler = m_callback;
                ConnectionEventHandler currentHandler;
                ConnectionEventHandler newHandler;
                do
                {
                    currentHandler = oldHandler;
                    newHandler = (ConnectionEventHandler) Delegate.Combine(currentHandler, value);
                    oldHandler =
                        System.Threading.Interlocked.CompareExchange(ref m_callback, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
            remove
            {
                var oldHandler = m_callback;
                ConnectionEventHandler currentHandler;
                ConnectionEventHandler newHandler;
                do
                {
                    currentHandler = oldHandler;
                    newHandler = (ConnectionEventHandler) Delegate.Remove(currentHandler, value);
                    oldHandler =
                        System.Threading.Interlocked.CompareExchange(ref m_callback, newHandler, currentHandler);
                } while (oldHandler != currentHandler);
            }
        }
        /// <summary>
        /// Subscribing before Connect ensures that bytes arriving as soon as the link connects
        /// reach the detector.
        /// </summary>
        public void Start()
        {
            m_dataLink.DataReceived += DataReceivedProtocolDetection;
            m_dataLink.Connect();
        }

        /// <summary>
        /// A chunk may hold part of a frame or several frames, so all of it is appended before
        /// checking.
        /// </summary>
        private void DataReceivedProtocolDetection(IMessageChannel messageChannel, byte[] data)
        {
            foreach (var b in data)
            {
                m_buffer.Add(b);
            }
            CheckProtocol();
        }

        private void CheckProtocol()
        {


            if (m_buffer.Count == 0)
                return;


            //start bit
            while (m_buffer[0] != (byte) FrameCode.StartByte)
            {
                // Discards leading bytes until the buffer starts with StartByte, and returns to
                // wait for more data if nothing is left. For example, [0x00, StartByte, Stx] drops
                // 0x00 and then sees Stx.
                var removed = m_buffer.Remove(m_buffer[0]);
                if (m_buffer.Count == 0)
                    return;
            }

            // A lone start byte stays buffered so the next chunk can supply the byte that follows
            // it.
            if (m_buffer.Count < 2)
                return;
            // The first three DdcpMarker frames only bump the counter, and the fourth (counter 4 >
            // 3) reports Partial. Because SetResult unsubscribes, later chunks no longer arrive
            // here.
            if (m_buffer[1] == (byte) FrameCode.DdcpMarker)
            {
                
                m_errorCounter++;
                if (m_errorCounter > 3)
                {
                    SetResult(ReadOutcome.Partial);
                }
               
            }
            else if (m_buffer[1] == (byte) FrameCode.Stx)
            {
                // A single Stx frame is enough to report Failed.
                SetResult(ReadOutcome.Failed);
            }
            // The buffer is cleared after every inspected pair, matched or not. A frame with any
            // other second byte is therefore dropped with no result, and detection keeps
            // listening.
            m_buffer.Clear();



        }



        /// <summary>
        /// Records the outcome and unsubscribes before notifying, so the callback runs once per
        /// decision and further data is not inspected.
        /// </summary>
        private void SetResult(ReadOutcome protocol)
        {
            DetectedProtocol = protocol;
            m_dataLink.DataReceived -= DataReceivedProtocolDetection;
            if (m_callback!= null)
                m_callback(Name, m_dataLink, protocol);
            
        }

        /// <summary>
        /// Unsubscribes before disposing the link so no late DataReceived call reaches a disposed
        /// detector.
        /// </summary>
        public void Dispose()
        {
            if (m_dataLink == null)
                return;

            m_dataLink.DataReceived -= DataReceivedProtocolDetection;
            m_dataLink.Dispose();
        }
    }

    /// <summary>
    /// Connects by running DetectDeviceType and reports identity through the wrapped CAN protocol.
    /// </summary>
    public class ProtocolSessionAttempt : SharedConnectionProtocol
    {
        private readonly CanDeviceProtocol m_canProtocol;

        public ProtocolSessionAttempt(CanDeviceProtocol canProtocol, ICurrentTask task, int connectionTimeout,
            int amountOfSharedConnections, ILogger logger)
            : base(null, null, canProtocol, task, connectionTimeout, amountOfSharedConnections, logger)
        {
            m_canProtocol = canProtocol;
        }

        protected override void ConnectWithTimeout(int timeout)
        {
            logger.DebugWithFormat("Connecting {0}.", Identifier);
            DetectDeviceType(timeout);
        }

        /// <summary>
        /// The CAN protocol is disconnected before the base disposes its own resources.
        /// </summary>
        public override void Dispose()
        {
            m_canProtocol.Disconnect();
            base.Dispose();
        }

        /// <summary>
        /// Describes the media with the CAN protocol's Description.
        /// </summary>
        public override string Identifier
        {
            get { return string.Format("{0} with media {1}", ProtocolLabel, m_canProtocol.Description); }
        }

        protected override string ProtocolLabel
        {
            get { return EncodedStrings.DecodeString(71810); }
        }
    }

    public class DdcpDeviceConnection : DeviceConnectionBase
    {
        private readonly IDDCPAsyncProtocol m_ddcpCom;
        private readonly IDdcpProtocolInfo m_ddcpProtocolInfo;
        private readonly ICurrentTask m_task;

        public DdcpDeviceConnection(IDataLink dataLink, IDDCPAsyncProtocol ddcpCom,
            IDdcpProtocolInfo ddcpProtocolInfo, ICurrentTask task, int connectionTimeout, ILogger logger) : base(dataLink, connectionTimeout, logger, null)
        {
            m_ddcpCom = ddcpCom;
            m_ddcpProtocolInfo = ddcpProtocolInfo;
            m_task = task;
        }


        protected override string ProtocolLabel
        {
            get { return "DDCP"; }
        }

        protected override void ConnectWithTimeout(int timeout)
        {
           
            logger.DebugWithFormat("Connecting {0}.",Identifier);
            DataLink.Connect();
            var ms = timeout;
            // Polls in 10 ms steps while time remains. For example, a timeout of 35 runs at ms 35,
            // 25, 15 and 5, which is four delays or about 40 ms. A timeout of 0 skips waiting and
            // checks the state once.
            while (DataLink.State != DataLinkState.Connected && ms > 0)
            {
                m_task.Delay(10);
                ms = ms - 10;
            }
            // Still not connected after the wait, so the failure surfaces as an IOException naming
            // the connection.
            if (DataLink.State != DataLinkState.Connected)
                throw new IOException(string.Format("Fail to connect {0}.",Identifier));
            
        }
      
        /// <summary>
        /// Reports Connected regardless of the link's actual state.
        /// </summary>
        public override ProtocolState ProtocolState
        {
            get { return ProtocolState.Connected; }
        }

        public override Version ProtocolVersion
        {
            get { return m_ddcpProtocolInfo.ProtocolVersion; }
        }

        public override DeviceType DeviceType
        {
            get { return DeviceType.VLT; }
        }

        /// <summary>
        /// Disposes the DDCP protocol first, and then the base disposes the data link.
        /// </summary>
        public override void Dispose()
        {
            m_ddcpCom.Dispose();
            base.Dispose();
        }
    }

    /// <summary>
    /// Common base that stores the link, timeout, logger and bus selector. Subclasses supply the
    /// label, device type, protocol details and the connect routine.
    /// </summary>
    public abstract class DeviceConnectionBase: IDeviceConnection, IBusDeviceSelector, IDisposable
    {
        private readonly IDataLink m_dataLink;
        protected readonly ILogger logger;
        private readonly IBusDeviceSelector m_busDeviceSelector;
        private readonly int m_connectionTimeout;
        private readonly int m_amountOfSharedConnections;

        protected DeviceConnectionBase(IDataLink dataLink, int connectionTimeout, ILogger logger, IBusDeviceSelector busDeviceSelector = null)
        {
            m_dataLink = dataLink;
            m_connectionTimeout = connectionTimeout;
            this.logger = logger;
            m_busDeviceSelector = busDeviceSelector;
        }

        public abstract DeviceType DeviceType { get; }

        protected abstract string ProtocolLabel { get; }
        protected abstract void ConnectWithTimeout(int timeout);

        /// <summary>
        /// A timeout of zero or less falls back to the constructor value. For example, ReConnect()
        /// uses that default, while ReConnect(500) uses 500.
        /// </summary>
        public void ReConnect(int timeout=0)
        {
            if (timeout <=0)
            {
                timeout = m_connectionTimeout;
            }
            ConnectWithTimeout(timeout);
        }

        public virtual string Identifier
        {
            // Produces text such as "FC with media X", where X is the data link's Name.
            get { return string.Format("{0} with media {1}", ProtocolLabel, DataLink.Name); }
        }

        public IDataLink DataLink
        {
            get { return m_dataLink; }
        }
        public DataLinkState DataLinkState {
            get
            {
                // A connection without a data link is reported as Connected.
                return DataLink != null ? DataLink.State : DataLinkState.Connected;    
            }
        }
        public abstract ProtocolState ProtocolState { get; }
        public abstract Version ProtocolVersion { get; }
        public virtual int AmountOfSharedConnections
        {
            get { return m_amountOfSharedConnections; }
        }

        public virtual void Dispose()
        {
            if (DataLink != null)
            {
                DataLink.Dispose();
            }
        }

        public int DeviceId
        {
            // Without a bus selector the device id is 0.
            get { return m_busDeviceSelector==null?0:m_busDeviceSelector.DeviceId; }
        }
    }
    /// <summary>
    /// FC variant. It connects exactly like the DDCP one, but it takes an optional bus selector and
    /// disposes its FC protocol.
    /// </summary>
    public class FcDeviceConnection : DeviceConnectionBase
    {
        private readonly IFcProtocol m_fcCom;
        private readonly ICurrentTask m_task;
        public FcDeviceConnection(IDataLink dataLink, IFcProtocol fcCom, ICurrentTask task, int connectionTimeout,ILogger logger, IBusDeviceSelector busDeviceSelector=null) : base(dataLink, connectionTimeout, logger,busDeviceSelector)
        {
            m_fcCom = fcCom;
            m_task = task;
        }

        protected override string ProtocolLabel
        {
            get { return "FC"; }
        }

        protected override void ConnectWithTimeout(int timeout)
        {

            logger.DebugWithFormat("Connecting {0}.", Identifier);
            DataLink.Connect();
            var ms = timeout;
            // Same 10 ms polling as the DDCP connection: roughly timeout/10 delays, rounded up,
            // before the final state check.
            while (DataLink.State != DataLinkState.Connected && ms > 0)
            {
                m_task.Delay(10);
                ms = ms - 10;
            }
            if (DataLink.State != DataLinkState.Connected)
                throw new IOException(string.Format("Fail to connect {0}.", Identifier));
        }

        public override ProtocolState ProtocolState
        {
            get { return ProtocolState.Connected; }
        }

        /// <summary>
        /// Callers must not read ProtocolVersion on an FC connection, because it throws
        /// NotSupportedException.
        /// </summary>
        public override Version ProtocolVersion
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override DeviceType DeviceType
        {
            get { return DeviceType.VLT; }
        }
        /// <summary>
        /// Disposes the FC protocol first, and then the base disposes the data link.
        /// </summary>
        public override void Dispose()
        {
            m_fcCom.Dispose();
            base.Dispose();
        }
    }
}
