/*
 * Carries a serial data stream over UDP and uses the Telnet COM-PORT option to set the remote
 * port's baud rate. Instances share one static UDP client and one listener task per port number,
 * guarded by a static lock, and each instance registers its own host endpoint on them. Connect
 * must run first: it starts the listeners on PortIn and PortOut, waits for both clients to
 * initialise and then negotiates the baud rate. After that, Transmit frames payloads onto PortOut,
 * framed data arriving on PortIn is unframed and raised as DataReceived, and Dispose restores the
 * baud rate and releases the shared clients.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    public class TelnetSerialLink : ISerialDataLink
    {
        /// <summary>
        /// Baud rate that Dispose sends back to the remote port, but only after a change was
        /// confirmed.
        /// </summary>
        private const int RESTORE_BAUD_RATE = 9600;

        private readonly ConnectionSettings3 m_Configuration;
        private readonly IUdpClientFactory m_UdpClientFactory;
        private readonly ITaskFactory m_TaskFactory;

        private readonly ICurrentTask m_CurrentTask;
        private readonly ILogger m_Logger;
        private readonly IPing m_Pinger;

        /// <summary>
        /// Frames outgoing payloads in Transmit and unframes incoming PortIn data in
        /// OnConnectionResponseReceived.
        /// </summary>
        private readonly SequenceFramer m_RfcSerialPortCommunications;

        /// <summary>
        /// Passed to the framer and also used in Step 2 of ChangeBaudRate to pick the byte order of
        /// the 32-bit baud rate.
        /// </summary>
        private readonly bool m_InvertByteOrderForBaudRate;
        /// <summary>
        /// When true, ChangeBaudRate skips negotiation and returns true, and OnDataReceived answers
        /// COM-PORT requests locally through HandleConnectionResponse.
        /// </summary>
        private readonly bool m_EmulatePortConnectionAttempts;
        /// <summary>
        /// Set only when Step 2 of ChangeBaudRate is confirmed; Dispose reads it to decide whether
        /// to restore RESTORE_BAUD_RATE.
        /// </summary>
        private bool m_BaudRateWasChanged;

        /// <summary>
        /// Manual-reset handshake: OnDataReceived sets it, SendAndWaitReply waits on it and then
        /// resets it.
        /// </summary>
        private readonly ManualResetEvent m_WaitForReplyControl;
        /// <summary>
        /// Holds the last bytes that arrived on PortOut; SendAndWaitReply clears it before sending
        /// and returns whatever is here after the wait.
        /// </summary>
        private byte[] m_ReplyWhenWaiting;
        /// <summary>
        /// Compared by reference, not by content, to decide whether the cached framed bytes can be
        /// reused.
        /// </summary>
        private byte[] m_LastMessageToSent;
        private byte[] m_MessageEncapsulatedBySerialCommunicationOverTCP;

        // DataLink interface
        private DataReceived m_DataReceived;
        private DataLinkState m_State;

        public TelnetSerialLink(
            ConnectionSettings3 configuration,
            IUdpClientFactory udpClientFactory,
            ITaskFactory taskFactory,
            ICurrentTask currentTask,
            ILogger logger,
            IPing pinger = null,
            bool invertByteOrderForBaudRate = false,
            bool emulatePortConnectionAttempts = false)
        {
            m_Configuration = configuration;
            m_UdpClientFactory = udpClientFactory;
            m_TaskFactory = taskFactory;

            m_CurrentTask = currentTask;
            m_Logger = logger;
            m_Pinger = pinger;

            m_InvertByteOrderForBaudRate = invertByteOrderForBaudRate;
            m_EmulatePortConnectionAttempts = emulatePortConnectionAttempts;
            m_RfcSerialPortCommunications = new SequenceFramer(m_Logger, invertByteOrderForBaudRate, null);

            m_WaitForReplyControl = new ManualResetEvent(false);
        }

        /// <summary>
        /// These three statics are shared by every instance in the process and keyed by port
        /// number, so links to different hosts on the same port use one UDP client and one listener
        /// task.
        /// </summary>
        private static object UdpClientCreationLock = new Object();
        private static readonly IDictionary<int, ISharedUdpClient> SharedUdpClients = new Dictionary<int, ISharedUdpClient>();
        private static readonly IDictionary<int, ITask> UdpClientRunningTasks = new Dictionary<int, ITask>();

        public event DataReceived DataReceived
        {
            // Handlers are kept in m_DataReceived and invoked only from
            // OnConnectionResponseReceived, with unframed PortIn payloads.
            add { m_DataReceived = (DataReceived)Delegate.Combine(m_DataReceived, value); }
            remove { m_DataReceived = (DataReceived)Delegate.Remove(m_DataReceived, value); }
        }

        public void Transmit(byte[] message)
        {
            try
            {
                // The same array instance sent twice skips framing and reuses
                // m_MessageEncapsulatedBySerialCommunicationOverTCP. A new array with equal
                // content is framed again.
                if (message != m_LastMessageToSent)
                {
                    m_MessageEncapsulatedBySerialCommunicationOverTCP = m_RfcSerialPortCommunications.Frame(message);
                    m_LastMessageToSent = message;
                    m_Logger.Debug("UART message: ");
                }
                else
                {
                    m_Logger.Debug("UART message already encapsulated by SerialCommunicationOverTCP, don't re-encapsulate");
                }

                // The dictionary indexer throws if Connect has not created the PortOut client; the
                // catch below logs that and the message is dropped without rethrowing.
                SharedUdpClients[m_Configuration.PortOut].Transmit(m_MessageEncapsulatedBySerialCommunicationOverTCP, m_Configuration.HostName, m_Configuration.PortOut);

                LogMessage("TX (LAYERED): ", message);
                LogMessage("TX (UART): ", m_MessageEncapsulatedBySerialCommunicationOverTCP);
            }
            catch (Exception ex)
            {
                m_Logger.Error("Error transmitting: " + ex.Message);
            }
        }

        public void Connect()
        {
            // Zero means "use the configured baud rate" (see connectionBaudRate below).
            Connect(0);
        }

        public void Connect(int baudRate)
        {
            // Closing first removes any endpoints left by an earlier connection, so a reconnect
            // starts from a clean registration.
            CloseConnectionToPort();

            // The ping check runs only when a pinger was supplied. A null reply or any status
            // other than Success aborts before any socket is touched.
            if (m_Pinger != null)
            {
                var reply = m_Pinger.Send(m_Configuration.HostName, m_Configuration.OpenConnectionTimeout);
                if (reply == null || reply.Status != PingStatus.Success)
                    throw new Exception(string.Format("Cannot ping host to open connection with {0}.", Name));
            }

            AddListenerOnPort(m_Configuration.PortIn);
            AddListenerOnPort(m_Configuration.PortOut);

            // PortIn traffic is treated as framed serial data. PortOut traffic is treated as
            // negotiation replies and wakes SendAndWaitReply.
            AddEventListenerToDataReceivedEvent(m_Configuration.HostName, m_Configuration.PortIn, OnConnectionResponseReceived);
            AddEventListenerToDataReceivedEvent(m_Configuration.HostName, m_Configuration.PortOut, OnDataReceived);

            try
            {
                var time = 0;
                var sleepTime = 50;
                var msTimeOut = m_Configuration.OpenConnectionTimeout;
                // Polls every 50 ms until both shared clients report initialised. With a 1000 ms
                // timeout, checks happen at 0, 50, …, 1000 ms (21 checks). After the last delay
                // time becomes 1050, which exceeds the timeout and causes the throw below; a break
                // at any check leaves time at most 1000.
                do
                {
                    if (SharedUdpClients.ContainsKey(m_Configuration.PortOut) && SharedUdpClients[m_Configuration.PortOut].IsInitialized() &&
                        SharedUdpClients.ContainsKey(m_Configuration.PortIn) && SharedUdpClients[m_Configuration.PortIn].IsInitialized())
                        break;

                    m_CurrentTask.Delay(sleepTime);
                    time += sleepTime;
                } while (time <= msTimeOut);

                if (time > msTimeOut)
                    throw new Exception(string.Format("Could not open a telnet connection to SerialPort"));

                // For example, Connect(0) with a configured rate of 115200 negotiates 115200,
                // while Connect(9600) overrides it.
                var connectionBaudRate = baudRate != 0 ? baudRate : m_Configuration.BaudRate;

                if (!ChangeBaudRate(connectionBaudRate))
                    throw new IOException("Couldn't change baud rate of " + Name);

                m_Logger.Debug("Connection Open! and connection baud rate changed sucessfully");
                State = DataLinkState.Connected;
            }
            catch
            {
                CloseConnectionToPort();
                throw;
            }
        }

        private void AddListenerOnPort(int port)
        {
            // The lambda is invoked immediately below, so everything runs synchronously under the
            // lock except the Listen loop, which runs on the created task.
            Action listenerTask = () =>
            {
                lock (UdpClientCreationLock)
                {
                    m_Logger.DebugWithFormat("Add UDP Shared Client on port {0}", port);
                    // The client and the task are created only by the first instance that uses a
                    // port; later instances reuse both.
                    if (!SharedUdpClients.ContainsKey(port))
                    {
                        SharedUdpClients[port] = m_UdpClientFactory.CreateSharedUdpSocket();
                    }
                    if (!UdpClientRunningTasks.ContainsKey(port))
                    {
                        UdpClientRunningTasks[port] = m_TaskFactory.Create("TelnetListenerOnPort_" + port);
                        m_Logger.DebugWithFormat("Run UDP Shared Client on port {0}", port);
                        UdpClientRunningTasks[port].Run((token) =>
                        {
                            try
                            {
                                m_Logger.DebugWithFormat("Listening on UDP port {0}", port);
                                // Listen blocks on the task until the token is cancelled or it
                                // throws; either way the catch logs it and the task ends.
                                SharedUdpClients[port].Listen(port, token, null);
                            }
                            catch (Exception ex)
                            {
                                m_Logger.DebugWithFormat("UDP listener on port {0} stopped", port);
                                m_Logger.WarningWithFormat("{0}", ex.ToString());
                            }
                        });
                    }
                }
            };

            listenerTask();
        }

        private void AddEventListenerToDataReceivedEvent(string hostName, int port, EndPointUdpDataReceived method)
        {
            lock (UdpClientCreationLock)
            {
                // The indexer throws KeyNotFoundException when the port has no client; the null
                // check covers only a stored null value.
                var udpClient = SharedUdpClients[port];
                if (udpClient == null)
                    return;
                udpClient.AddEndpoint(hostName, port, method);
            }
        }

        public string Name { get { return m_Configuration.Summary; } }

        public string ShortName { get { return m_Configuration.HostName; } }

        public DataLinkState State
        {
            get { return m_State; }
            private set { m_State = value; }
        }

        public void Dispose()
        {
            // Restoring happens before CloseConnectionToPort because the negotiation needs the
            // PortOut client still registered.
            m_Logger.DebugWithFormat("Baud Rate: {0} - Restore Baud Rate: {1}", m_Configuration.BaudRate, RESTORE_BAUD_RATE);

            if (m_BaudRateWasChanged)
            {
                m_Logger.DebugWithFormat("Restore Baud Rate: {0} - baud rate was changed");
                bool changed = ChangeBaudRate(RESTORE_BAUD_RATE);
            }

            m_Logger.DebugWithFormat("Closing connection and unregister handlers"); ;
            CloseConnectionToPort();
        }

        public bool ChangeBaudRate(int baudRate)
        {
            m_Logger.DebugWithFormat("ChangeBaudRate for connection {0} with baud rate to {1}", baudRate);

            // Flush remainning data
            m_Logger.DebugWithFormat("FLUSHING Stale Data From Buffer (maybe)"); ;
            // TryGetValue leaves portSocketIn null when Connect has not created the PortIn client,
            // so the three-byte send is then skipped rather than throwing.
            ISharedUdpClient portSocketIn;
            SharedUdpClients.TryGetValue(m_Configuration.PortIn, out portSocketIn);
            if (portSocketIn == null)
            {
                m_Logger.Debug(string.Format("Port {0} Not Found", m_Configuration.PortIn));
            }
            if (portSocketIn != null)
                portSocketIn.Transmit(new byte[] { 0x01, 0x02, 0x03 }, m_Configuration.HostName, m_Configuration.PortIn);

            // In emulation mode the method reports success without sending either step, so
            // m_BaudRateWasChanged stays false.
            if (m_EmulatePortConnectionAttempts)
            {
                m_Logger.DebugWithFormat("No physical so no need to negociate option 'Com port control'");
                return true;
            }

            ////////////////////////////////////////////////////////////////////
            // Step 1
            byte[] request11 = new byte[] { 0xFF, 0xFB, 0x2C };  // IAC WILL COM-PORT
            m_Logger.DebugWithFormat("Telnet - Step 1 - Sending: '{0}'");
            var receivedBytes = SendAndWaitReply(request11);
            m_Logger.DebugWithFormat("Telnet - Step 1 - Received: '{0}'");

            // The reply must start with IAC DO COM-PORT (FF FD 2C); a timeout or any other start
            // fails the change.
            if (receivedBytes == null ||
                receivedBytes[0] != 0xFF || receivedBytes[1] != 0xFD || receivedBytes[2] != 0x2C)
                    return false;

            ////////////////////////////////////////////////////////////////////
            // Step 2
            byte[] request12 = new byte[10];
            request12[0] = 0xFF; request12[1] = 0xFA; request12[2] = 0x2C; request12[3] = 0x01; // IAC SB COM-PORT SET-BAUDRATE
            // Bytes 4–7 carry the rate as a 32-bit integer. For 9600 (0x2580) these four bytes
            // hold 00 00 25 80 in one order or its reverse, depending on the flag.
            EndianBitConverter.WriteInt32(request12, 4, baudRate, this.m_InvertByteOrderForBaudRate);
            request12[8] = 0xFF; request12[9] = 0xF0; // IAC CLOSING SEQ

            m_Logger.DebugWithFormat("Telnet - Step 2 - Sending: '{0}'");
            receivedBytes = SendAndWaitReply(request12);
            m_Logger.DebugWithFormat("Telnet - Step 2 - Received: '{0}'");

            if (receivedBytes == null)
            {
                m_Logger.DebugWithFormat("Telnet - Step 2 - TIMEOUT CHANGING BAUD RATE");
                return false;
            }

            // Only the first four reply bytes are checked; a reply starting FF FA 2C 65 counts as
            // confirmation, and any trailing bytes are ignored.
            bool valRet = receivedBytes[0] == 0xFF && receivedBytes[1] == 0xFA && 0x2C == receivedBytes[2] && receivedBytes[3] == 0x65;
            m_Logger.DebugWithFormat("Telnet - Step 2 - Change baud rate success: {0}", valRet);
            if (valRet)
            {
                m_Logger.DebugWithFormat("Telnet - Step 2 - Changed Baud Rate Successfully: {0}", baudRate);
                m_BaudRateWasChanged = true;
            }
            return valRet;
        }

        /// <summary>
        /// Emulates the remote side. Exactly three bytes FF FB 2C are answered with DO COM-PORT,
        /// and a ten-byte set-baudrate subnegotiation is answered with the FF FA 2C 65
        /// confirmation. Any other input gets no reply.
        /// </summary>
        private void HandleConnectionResponse(byte[] bytesReceived)
        {
            byte[] response = null;
            if (bytesReceived != null && bytesReceived.Length == 3 && (bytesReceived[0] == 0xFF && bytesReceived[1] == 0xFB && bytesReceived[2] == 0x2C))
            {
                response = new byte[3] { 0xFF, 0xFD, 0x2C }; // IAC DO COM-PORT
            }

            if (bytesReceived != null && bytesReceived.Length == 10 &&
                bytesReceived[0] == 0xFF && bytesReceived[1] == 0xFA && bytesReceived[2] == 0x2C && bytesReceived[3] == 0x01 &&
                bytesReceived[8] == 0xFF && bytesReceived[9] == 0xF0)
            {
                response = new byte[4] { 0xFF, 0xFA, 0x2C, 0x65 };   // IAC SB COM-PORT SET-BAUDRATE confirmation
            }

            if (response != null)
                SharedUdpClients[m_Configuration.PortIn].Transmit(response, m_Configuration.HostName, m_Configuration.PortIn);
        }

        /// <summary>
        /// Registered for PortIn in Connect. Data the framer rejects is dropped silently; handler
        /// exceptions are logged and not rethrown.
        /// </summary>
        private void OnConnectionResponseReceived(ISharedUdpClient udpClient, byte[] dataReceived)
        {
            try
            {
                LogMessage("ResponseReceived: ", dataReceived);

                byte[] protocolMessage;
                var valiMessage = m_RfcSerialPortCommunications.TryUnframe(dataReceived, out protocolMessage);
                if (!valiMessage)
                    return;

                LogMessage("CheckResponse TCP Layered: ", protocolMessage);

                if (m_DataReceived != null)
                {
                    m_DataReceived(this, protocolMessage);
                }
            }
            catch (Exception ex)
            {
                m_Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Feeds bytes through the same path as PortOut traffic, with no client, so they can
        /// satisfy a pending SendAndWaitReply.
        /// </summary>
        public void HandleReceivedBytes(byte[] dataReceived)
        {
            OnDataReceived(null, dataReceived);
        }

        private void OnDataReceived(ISharedUdpClient udpClient, byte[] dataReceived)
        {
            if (m_EmulatePortConnectionAttempts)
            {
                HandleConnectionResponse(dataReceived);
            }

            // Any PortOut data overwrites the stored reply, so the latest arrival before the
            // waiter reads it wins.
            m_ReplyWhenWaiting = dataReceived;
            var ok = m_WaitForReplyControl.Set();
        }

        /// <summary>
        /// Returns null when no PortOut client exists or when nothing arrived within
        /// OpenConnectionTimeout. Reset runs after every wait so the next call blocks again.
        /// </summary>
        private byte[] SendAndWaitReply(byte[] telnetProtocolMessage)
        {
            m_ReplyWhenWaiting = null;
            if (!SharedUdpClients.ContainsKey(m_Configuration.PortOut))
                return null;

            SharedUdpClients[m_Configuration.PortOut].Transmit(telnetProtocolMessage, m_Configuration.HostName, m_Configuration.PortOut);
            var itDataReceived = m_WaitForReplyControl.WaitOne(m_Configuration.OpenConnectionTimeout);
            var ok = m_WaitForReplyControl.Reset();

            return m_ReplyWhenWaiting;
        }

        /// <summary>
        /// For example, prefix "TX: " and bytes {0xFF, 0xFB} log as "TX:  [2] FF FB"; a null
        /// message logs the prefix alone.
        /// </summary>
        private void LogMessage(string sComment, byte[] msg)
        {
            if (msg != null)
            {
                sComment += " [" + msg.Length + "]";
                foreach (var b in msg)
                {
                    sComment += " " + b.ToString("X2");
                }
            }
            m_Logger.Debug(sComment);
        }

        /// <summary>
        /// Also called at the start of Connect and on Connect failure, so it must tolerate ports
        /// that have no client.
        /// </summary>
        private void CloseConnectionToPort()
        {
            m_Logger.DebugWithFormat("CloseConnectionToTelnetPorts...");
            RemoveListenerOnPort(m_Configuration.PortIn);
            m_Logger.DebugWithFormat("CloseConnectionToTelnetPorts 2...");
            RemoveListenerOnPort(m_Configuration.PortOut);
            State = DataLinkState.Disconnected;
        }

        /// <summary>
        /// Reference counting by endpoints: removes this host's endpoint, and when no endpoints
        /// remain on the port, disposes and removes both the listener task and the shared client,
        /// so a later Connect recreates them.
        /// </summary>
        private void RemoveListenerOnPort(int port)
        {
            lock (UdpClientCreationLock)
            {
                var containsPort = SharedUdpClients.ContainsKey(port);
                m_Logger.DebugWithFormat("RemoveListenerOnPort for port: {0} found = {1}", port, containsPort);
                if (containsPort)
                {
                    m_Logger.DebugWithFormat("Removing from port {0} this ShortName: {1}", m_Configuration.HostName, port);
                    SharedUdpClients[port].RemoveEndpoint(m_Configuration.HostName, port);
                    int nUsingThisSharedUdpClient;
                    var haveEndPoints = SharedUdpClients[port].HasEndpoints(out nUsingThisSharedUdpClient);
                    if (!haveEndPoints)
                    {
                        m_Logger.DebugWithFormat(string.Format("NO MORE USERS: {0}", nUsingThisSharedUdpClient));
                        m_Logger.DebugWithFormat("Stopping UDP Listener for Port {0}", port);
                        // The task is disposed before the client, and both dictionary entries are
                        // removed under the same lock, so AddListenerOnPort never sees one entry
                        // without the other.
                        UdpClientRunningTasks[port].Dispose();
                        var removed = UdpClientRunningTasks.Remove(port);
                        m_Logger.DebugWithFormat("Removed Task Runner for Port {0} = {1}", port);
                        SharedUdpClients[port].Dispose();
                        SharedUdpClients.Remove(port);
                    }
                    else
                    {
                        m_Logger.DebugWithFormat(string.Format("USERS EXIST: {0}", nUsingThisSharedUdpClient));
                    }
                }
            }
        }
    }
}
