/*
 * Listens for UDP datagrams on one fixed port and hands each one to the DataReceived callback.
 * Start creates a shared socket, hooks its receive event and runs Listen on a background task with
 * the shutdown token. Dispose sets that token's flag and then releases the task and the socket.
 */
using System;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Common.Logger;

namespace App
{
	internal class UdpReceiver : IDisposable
	{
		private readonly ITaskFactory taskFactory;
		private readonly ISocketFactory socketFactory;
		private readonly int port;
		private readonly ILogger logger;

		/// <summary>
		/// One token lasts for the receiver's whole lifetime: Listen gets it, and Dispose marks it
		/// cancelled.
		/// </summary>
		private readonly CancellationToken shutdown = new CancellationToken();

		private ISharedUdpClient socket;
		private ITask listenerTask;

		#region constructor
		public UdpReceiver(ITaskFactory taskFactory, ISocketFactory socketFactory, int port, ILogger logger)
		{
			this.taskFactory = taskFactory;
			this.socketFactory = socketFactory;
			this.port = port;
			this.logger = logger;
		}
		#endregion

		#region public methods
		public void Start()
		{
			// Start does nothing while a socket exists, so repeated calls don't create another
			// socket or task.
			if (socket != null) return;
			socket = socketFactory.CreateSharedUdpSocket();
			socket.DataReceived += OnDataReceived;
			listenerTask = taskFactory.Create(Resources.SR_CORE_PLATFORM_0010);
			listenerTask.Run(task => listenerTask_TaskAction(task));
		}

		private void listenerTask_TaskAction(CancellationToken task)
		{
			try
			{
				((IUdpClient)socket).Listen(this.port, shutdown, null);
			}
			catch (Exception ex)
			{
				// A failure in Listen is logged and not rethrown, so the task action simply
				// returns.
				logger.Error(Resources.SR_CORE_PLATFORM_0032, ex);
			}
		}

		public UdpDataReceived DataReceived { get; set; }

		#endregion

		#region message handler
		private void OnDataReceived(IUdpClient client, byte[] data, string ipaddress)
		{
			// Copying to a local means that a concurrent change to null between the check and the
			// call cannot cause a null invocation.
			var evt = this.DataReceived;
			if (evt == null)
				return;

			evt(client, data, ipaddress);
		}
		#endregion
		#region IDisposable Members

		public void Dispose()
		{
			// Cancellation is signalled before the task and the socket are disposed.
			this.shutdown.IsCancellationRequested = true;

			this.listenerTask?.Dispose();

			this.socket?.Dispose();
		}

		#endregion
	}
}
