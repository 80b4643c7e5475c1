using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    /// <summary>
    /// The platform's sockets over System.Net: TCP clients, TCP listeners and UDP clients.
    /// </summary>
    public class SocketFactory : ISocketFactory, ITcpListenerFactory
    {
        private readonly ICurrentTask currentTask;
        private readonly ITaskFactory taskFactory;

        public SocketFactory(ICurrentTask currentTask, ITaskFactory taskFactory)
        {
            this.currentTask = currentTask;
            this.taskFactory = taskFactory;
        }

        public ITcpClient CreateTcpSocket()
        {
            return new TcpClientWrapper(new TcpClient());
        }

        public IUdpClient CreateUdpSocket()
        {
            return new UdpClientWrapper();
        }

        public ISharedUdpClient CreateSharedUdpSocket()
        {
            return new UdpClientWrapper();
        }

        /// <summary>
        /// A null address listens on every local address.
        /// </summary>
        public ITcpListener CreateTcpListener(int port, string address = null)
        {
            return new TcpListenerWrapper(address == null ? IPAddress.Any : IPAddress.Parse(address), port, taskFactory, currentTask);
        }
    }

    /// <summary>
    /// A TCP connection; the streams are the connection's network stream.
    /// </summary>
    internal class TcpClientWrapper : ITcpClient
    {
        private readonly TcpClient client;

        internal TcpClientWrapper(TcpClient client)
        {
            this.client = client;
        }

        public string EndPointAddress
        {
            get { return ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString(); }
        }

        /// <summary>
        /// Throws when no connection is made within timeout milliseconds.
        /// </summary>
        public void Connect(string address, int port, int timeout)
        {
            IAsyncResult pending = client.BeginConnect(address, port, null, null);
            if (!pending.AsyncWaitHandle.WaitOne(timeout))
            {
                client.Close();
                throw new IOException(string.Format("Connecting to {0}:{1} timed out.", address, port));
            }
            client.EndConnect(pending);
        }

        public Stream ReadStream
        {
            get { return client.GetStream(); }
        }

        public Stream WriteStream
        {
            get { return client.GetStream(); }
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    /// <summary>
    /// Accepts connections on a task of its own and hands each to ConnectionReceived.
    /// </summary>
    internal class TcpListenerWrapper : ITcpListener
    {
        private readonly TcpListener listener;
        private readonly ITaskFactory taskFactory;
        private readonly ICurrentTask currentTask;
        private ITask acceptTask;

        internal TcpListenerWrapper(IPAddress address, int port, ITaskFactory taskFactory, ICurrentTask currentTask)
        {
            listener = new TcpListener(address, port);
            this.taskFactory = taskFactory;
            this.currentTask = currentTask;
        }

        public TcpConnectionReceived ConnectionReceived { get; set; }

        public void Start()
        {
            listener.Start();
            acceptTask = taskFactory.Create("TcpListener");
            acceptTask.Run(Accept);
        }

        private void Accept(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                if (!listener.Pending())
                {
                    currentTask.Delay(10);
                    continue;
                }
                var client = new TcpClientWrapper(listener.AcceptTcpClient());
                var received = ConnectionReceived;
                if (received != null)
                {
                    received(this, client);
                }
                else
                {
                    client.Dispose();
                }
            }
        }

        public void Dispose()
        {
            if (acceptTask != null)
            {
                acceptTask.Dispose();
                acceptTask = null;
            }
            listener.Stop();
        }
    }
}
