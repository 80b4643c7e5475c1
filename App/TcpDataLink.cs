/*
 * Acts as a TCP message channel. Connect opens a socket, after a ping if one was supplied, and
 * starts a named background task that reads the socket and raises DataReceived with a fresh copy
 * of each chunk. Transmit writes and flushes on the caller's thread, and logs failures instead of
 * throwing them. When a client is passed to the constructor, reading starts at once and Connect
 * does nothing. State is Connected while the read task runs and goes back to Disconnected when the
 * task ends or the client is closed.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace App
{
    public class TcpDataLink : IDataLink, IMessageChannel, IDisposable
    {
        #region member fields

        private readonly ConnectionSettings m_settings;

        private readonly ITcpClientFactory m_tcpClientFactory;

        private readonly ITaskFactory m_taskFactory;

        private readonly ICurrentTask m_currentTask;

        private readonly IPing m_ping;

        private readonly ILogger m_logger;

        /// <summary>
        /// True only when a client was supplied at construction. It makes Connect a no-op.
        /// </summary>
        private readonly bool m_isAutoReconnect;
        

        private ITcpClient m_tcpClient;

        private ITask m_connectTask;

        /// <summary>
        /// Holds all subscribers. It is invoked directly from the read task.
        /// </summary>
        private DataReceived m_dataReceived;

        private DataLinkState m_state;

        #endregion

        #region constructor

        public TcpDataLink(ConnectionSettings settings, ITcpClientFactory tcpClientFactory, ITaskFactory taskFactory,
                              ICurrentTask currentTask, ILogger logger, IPing ping = null, ITcpClient autoReconnectClient = null)
        {
            m_settings = settings;
            m_tcpClientFactory = tcpClientFactory;
            m_taskFactory = taskFactory;
            m_currentTask = currentTask;
            m_ping = ping;
            m_logger = logger;

            State = DataLinkState.Disconnected;

            // Without a supplied client the link stays Disconnected until Connect is called.
            if(autoReconnectClient == null)
                return;

            m_isAutoReconnect = true;
            m_tcpClient = autoReconnectClient;
            StartNewTask();
        }

        #endregion

        #region DataReceived

        public event DataReceived DataReceived
        {
            add { m_dataReceived += value; }
            remove { m_dataReceived -= value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Closes any earlier client and read task first, so reconnecting leaves only one socket
        /// and one reader.
        /// </summary>
        public void Connect()
        {
            if (m_isAutoReconnect)
                return;

            CloseTcpClient();
            // A null ping reply or any status other than Success throws before a socket is
            // created.
            if (m_ping != null)
            {
                var reply = m_ping.Send(m_settings.HostName, m_settings.OpenConnectionTimeout);
                if (reply == null || reply.Status != PingStatus.Success)
                    throw new Exception(string.Format("Failed connect to {0}", Name));
            }
            m_tcpClient = m_tcpClientFactory.CreateTcpSocket();
            m_tcpClient.Connect(m_settings.HostName, m_settings.Port, m_settings.OpenConnectionTimeout);

            StartNewTask();
        }
        
        /// <summary>
        /// Each connection gets a new task named after the endpoint, running the read loop.
        /// </summary>
        private void StartNewTask()
        {
            m_connectTask = m_taskFactory.Create(Name);
            m_connectTask.Run(ConnectTaskAction);
        }

        /// <summary>
        /// Shared by Connect and Dispose. It disposes the client, then aborts and disposes the read
        /// task, and marks the link Disconnected.
        /// </summary>
        private void CloseTcpClient()
        {
            if (m_tcpClient != null)
            {
                m_tcpClient.Dispose();
                m_tcpClient = null;
            }
            if (m_connectTask != null)
            {
                m_connectTask.Abort();
                m_connectTask.Dispose();
                m_connectTask = null;
            }

            State = DataLinkState.Disconnected;
        }

        /// <summary>
        /// If no client exists yet, the null access throws inside the try and is only logged. The
        /// caller gets no error and its wait for a reply runs to its timeout.
        /// </summary>
        public void Transmit(byte[] message)
        {
            try
            {
                
                m_tcpClient.WriteStream.Write(message, 0, message.Length);
                m_tcpClient.WriteStream.Flush();
                LogData("Tx:", message);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to send data : " + ex.Message);
            }
        }
        
        public string Name
        {
            get { return m_settings.Endpoint; }
        }

        public string ShortName
        {
            get { return m_settings.HostName; }
        }
        
        public DataLinkState State
        {
            get { return m_state; }
            private set { m_state = value; }
        }

        #endregion

        #region
        
        public void Dispose()
        {
            CloseTcpClient();
        }
        
        #endregion

        #region ConnectTaskAction
        
        /// <summary>
        /// Sets State to Connected when the task starts. Each read fills at most MaxFrameSize
        /// bytes, so one frame may span reads and one read may hold several frames. Cancellation is
        /// checked only between reads.
        /// </summary>
        private void ConnectTaskAction(CancellationToken cancellationToken)
        {
            try
            {
                State = DataLinkState.Connected;

                var buffer = new byte[m_settings.MaxFrameSize];
                var bytesRead = m_tcpClient.ReadStream.Read(buffer, 0, buffer.Length);
                while (bytesRead >= 0 && !cancellationToken.IsCancellationRequested)
                {
                    if (bytesRead > 0)
                    {
                        // The read buffer is reused for the next read, so subscribers get their
                        // own copy sized to the bytes read.
                        var newBuffer = new byte[bytesRead];
                        Buffer.BlockCopy(buffer, 0, newBuffer, 0, bytesRead);
                        
                        LogData("Rx:", newBuffer);
                        
                        // A subscriber that throws ends this loop. The exception is logged as a
                        // shutdown warning and the link becomes Disconnected.
                        if (m_dataReceived != null)
                            m_dataReceived(this, newBuffer);
                    }
                    else
                    {
                        // A read that returns 0 bytes is treated as the peer closing, and the loop
                        // leaves through the catch block.
                        throw new InvalidOperationException("0 bytes returned");
                    }
                    
                    bytesRead = m_tcpClient.ReadStream.Read(buffer, 0, buffer.Length);
                }
            }
            catch (Exception ex)
            {
                m_logger.WarningWithFormat("Connection to {0} has been shutdown ({1}", Name, ex.Message);
            }
            finally
            {
                // Runs however the loop ends, so State never stays Connected after the reader
                // stops.
                State = DataLinkState.Disconnected;
            }
            
        }

        #endregion

        #region logging

        /// <summary>
        /// Builds the hex text only when debug logging is on. For example, "Rx:" with bytes 0x03,
        /// 0x0A logs "Rx: length:2 data:0x030x0A".
        /// </summary>
        private void LogData(string dataType, byte[] data)
        {
            if(m_logger.IsDebugEnabled)
            {
                using (var stringWriter = new StringWriter())
                {
                    stringWriter.Write(dataType);
                    if (data != null)
                    {
                        stringWriter.Write(" length:" + data.Length + " data:");
                        foreach (var packet in data)
                        {
                            stringWriter.Write("0x" + packet.ToString("X2"));
                        }
                    }
                    m_logger.Debug(stringWriter.ToString());
                }
            }
        }
        #endregion
    }
}
