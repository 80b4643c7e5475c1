/*
 * Carries device messages to a remote HMI process over a pair of streams, serializing one request
 * object and reading one reply object per call. Construction either launches the local application
 * and opens a TCP socket to a fixed host and port, or takes caller-supplied streams. The public
 * constructors then call Configure, whose Settings call alone moves the client to Connected; other
 * calls are refused before that. Every exchange runs through SendAndReceive under a mutex, which
 * also counts HMI payload bytes and messages. A successful Send or Receive stamps a time, letting
 * Flush answer from a cached result for two seconds.
 */
using System;
using System.IO;
using System.Net.Sockets;
using NORVATIA.RemoteHMI;
using System.Threading;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace App
{
	public class RemoteHmiClient : IMessageTransport, IDisposable
	{
		private enum ConnectionState
		{
			Disconnected,
			Connecting,
			Connected,
			Closing,
			Faulted
		}
		/// <summary>
		/// Counters grow only for HmiMessage calls with a non-null payload, by the payload length
		/// and one message.
		/// </summary>
		private ulong txByteCount = 0;
		private ulong txMsgCount = 0;
		private ulong rxByteCount = 0;
		private ulong rxMsgCount = 0;
		/// <summary>
		/// Configure sets Connected or Faulted, the constructors set Faulted on socket failure, and
		/// Reset sets Closing.
		/// </summary>
		private ConnectionState connectionStatus = ConnectionState.Disconnected;

		/// <summary>
		/// Created only in Configure; bSafeAccess and bReleaseAccess log any exception and report
		/// false.
		/// </summary>
		private Mutex cmdLock;
		/// <summary>
		/// Replies are read from stream and requests written to writeTo; for a socket both refer to
		/// one object, which Reset checks.
		/// </summary>
		private Stream stream;
		private Stream writeTo;
		private IFormatter formatter;
		private DateTime m_LastCheckTime;
		private uint maxMessageDataSize;
		private uint maxBlockDataSize;
		private readonly string applicationForLoging = null;
		/// <summary>
		/// Cached check result: -1 before any check, 1 after a successful Send or Receive,
		/// otherwise the IntRetval of the last successful Reserved5 call.
		/// </summary>
		private int PATCheckQuickValid = -1;

		internal RemoteHmiClient()
		{
			Socket s = null;
			ProcessControl.LaunchApplication(true, FormWindowState.Minimized, true, 5000, null);
			try
			{
				s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				s.Connect(EncodedStrings.DecodeString(83120), 65381);
				// The second argument makes the NetworkStream own the socket, so closing the
				// stream also closes the socket.
				writeTo = new NetworkStream(s, true);
				stream = writeTo;
			}
			catch
			{
				connectionStatus = ConnectionState.Faulted;
			}
		}

		public RemoteHmiClient(IConnectionEndpoint commSettings, string resourceName, string appForLoging = null)
		{
			applicationForLoging = appForLoging;
			Socket soc = null;
			ProcessControl.LaunchApplication(true, FormWindowState.Minimized, true, 5000, applicationForLoging);
			try
			{
				soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				soc.Connect(EncodedStrings.DecodeString(83120), 65381);
				writeTo = new NetworkStream(soc, true);
				stream = writeTo;
			}
			catch
			{
				connectionStatus = ConnectionState.Faulted;
				// Returning here skips Configure, so a client that cannot connect stays Faulted
				// and has no formatter.
				return;
			}
			Configure(commSettings, resourceName);
		}

		public RemoteHmiClient(Stream receiveFrom, Stream sendTo, IConnectionEndpoint commSettings, string resourceName)
		{
			stream = receiveFrom;
			// A null sendTo means requests and replies share one stream.
			if (sendTo != null)
				writeTo = sendTo;
			else
				writeTo = stream;

			Configure(commSettings, resourceName);
		}

		internal void Configure(IConnectionEndpoint commSettings, string resourceName)
		{				 
			cmdLock = new Mutex();
			connectionStatus = ConnectionState.Disconnected;
			formatter = new RemoteMsgFormatter(resourceName);
			csRemoteHMIMsg cmdMsg = new csRemoteHMIMsg(csRemoteHMIMsg.CallKind.Settings);
			cmdMsg.CommSettings = commSettings;
			csRemoteHMIMsg retnMsg;
			// SendAndReceive lets a Settings call through while still Disconnected; a wait of 0
			// tries the lock without blocking, so a held lock counts as failure.
			bool fSuccess = SendAndReceive(cmdMsg, out retnMsg, 0);
			if (!fSuccess)	{
				connectionStatus = ConnectionState.Faulted;	// Fail!
				return;
			}
			connectionStatus = ConnectionState.Connected;	// Success
		}

		public ulong SentByteCount
		{
			get { return txByteCount; }
		}
		public ulong SentMessageCount
		{
			get { return txMsgCount; }
		}
		public ulong ReceivedByteCount
		{
			get { return rxByteCount; }
		}
		public ulong ReceivedMessageCount
		{
			get { return rxMsgCount; }
		}

		public int Send(int device, IPayloadTarget objSend, IPayloadTarget objReceive, int waitms)
		{
			int iRes = -1;
			// The log level cast to a byte becomes the packet channel: Debug here, Warn in Receive
			// and Info in Exchange.
			csRemoteHMIMsg csMsg = PackageMessage(device, LogLevel3.Debug, objSend, waitms);
			if (csMsg == null)
			{
				return (-1);
			}
			csRemoteHMIMsg cmdMsgRet;

			bool fSuccess = SendAndReceive(csMsg, out cmdMsgRet, waitms);
			if (fSuccess)
			{
				// A successful exchange counts as a passed check (1, read as connected): it refreshes
				// the result and the timestamp that lets Flush skip its own request for two seconds.
				m_LastCheckTime = DateTime.Now;
				PATCheckQuickValid = 1;
				Packet x = cmdMsgRet.HmiMsg;
				// The receiver's payload is replaced by the reply's, and the reply's IntRetval is
				// returned; -1 means the exchange itself failed.
				objReceive.Payload = x.Payload;
				return cmdMsgRet.IntRetval;
			}
			return iRes;
		}

		public int Receive(int device, IPayloadTarget objSend, IPayloadTarget objReceive, int waitms)
		{
			int iRes = -1;
			csRemoteHMIMsg csMsg = PackageMessage(device, LogLevel3.Warn, objSend, waitms);
			if (csMsg == null)
			{
				return (-1);
			}
			csRemoteHMIMsg cmdMsgRet;
			bool fSuccess = SendAndReceive(csMsg, out cmdMsgRet, waitms);
			if (fSuccess)
			{
				m_LastCheckTime = DateTime.Now;
				PATCheckQuickValid = 1;
				Packet x = cmdMsgRet.HmiMsg;
				objReceive.Payload = x.Payload;
				return cmdMsgRet.IntRetval;
			}
			return iRes;
		}

		public int Exchange(int device, IPayloadTarget objSend)
		{
			int iRes = -1;
			csRemoteHMIMsg csMsg = PackageMessage(device, LogLevel3.Info, objSend, 0);
			if (csMsg == null)
			{
				return (-1);
			}
			csRemoteHMIMsg cmdMsgRet;
			bool fSuccess = SendAndReceive(csMsg, out cmdMsgRet, 0);
			// Only the return value is taken; the reply payload is dropped and the check time is
			// not refreshed.
			if (fSuccess)
				iRes = cmdMsgRet.IntRetval;
			return (iRes);
		}

		private csRemoteHMIMsg PackageMessage(int device, LogLevel3 channel, IPayloadTarget objSend, int waitms)
		{
			Packet appData = new Packet();
			appData.Channel = (byte)channel;
			// The device number is truncated to a byte, so 257 is sent as 1.
			appData.Sequence = (byte)device;
			appData.Payload = objSend.Payload;
			csRemoteHMIMsg cmd = new csRemoteHMIMsg(csRemoteHMIMsg.CallKind.HmiMessage);
			cmd.HmiMsg = appData;
			cmd.WaitTimeInMs = waitms;
			return cmd;
		}

		/// <summary>
		/// Returns false when the lock is not obtained, the state forbids sending or no reply is
		/// read; a reply carrying an exception throws instead.
		/// </summary>
		internal bool SendAndReceive(csRemoteHMIMsg cmdMsg, out csRemoteHMIMsg rspMsg, int waitms)
		{
			bool fSuccess = false;
			rspMsg = new csRemoteHMIMsg();
			if (bSafeAccess(waitms) == false)
				return fSuccess;
			try
			{
			// Outside Connected, calls other than Settings write nothing and return false.
			if (connectionStatus == ConnectionState.Connected || cmdMsg.CallType == csRemoteHMIMsg.CallKind.Settings)
			{
				try
				{
					// Transmit counters are updated only after serialization succeeds.
					formatter.Serialize(writeTo, cmdMsg);
					if (cmdMsg.CallType == csRemoteHMIMsg.CallKind.HmiMessage && cmdMsg.HmiMsg != null)
					{
						if (cmdMsg.HmiMsg.Payload != null)
						{
							txByteCount += (ulong)cmdMsg.HmiMsg.Payload.Length;
							txMsgCount++;
						}
					}

					rspMsg = (csRemoteHMIMsg)formatter.Deserialize(stream);
					if (rspMsg != null)
					{
						if (rspMsg.CallType == csRemoteHMIMsg.CallKind.HmiMessage && rspMsg.HmiMsg != null)
						{
							if (rspMsg.HmiMsg.Payload != null)
							{
								rxByteCount += (ulong)rspMsg.HmiMsg.Payload.Length;
								rxMsgCount++;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Other exceptions close the streams through Reset; the mutex is reentrant for
					// its owning thread, so Reset can take it again, and its own release balances
					// that second wait.
					if (!(ex is ThreadAbortException))
					{
						Reset();
						Logger2.Throw(ex);
					}
				}
				// A reply that carries an exception is handed to Logger2.Throw even though the
				// reply itself arrived.
				if (rspMsg != null && rspMsg.Except != null)
				{
					Logger2.Throw(rspMsg.Except);
				}
				fSuccess = rspMsg != null;
			}
			}
			finally
			{
			// The release result is ignored, so a good fSuccess is kept.
			bool fStatus = bReleaseAccess();	// don not overwrite a good fSuccess[true] with failure from this.
			}
			return fSuccess;
		}

		public void Reset()
		{
			// Waits up to one second for the lock; only a Connected client is closed, and its
			// state then stays Closing.
			if (bSafeAccess(1000) == false)
			{
				Logger2.Throw(new Exception(EncodedStrings.DecodeString(85623)));
			}
			else if (connectionStatus == ConnectionState.Connected)
			{
				connectionStatus = ConnectionState.Closing;
				try
				{
					stream.Close();
					// A separate write stream is closed as well; with a shared stream the second
					// close is skipped.
					if (stream != writeTo)
					{
						writeTo.Close();
					}
				}
				catch (Exception ex)
				{
					bReleaseAccess();
					Logger2.Throw(ex);
				}
			}

			bool fStatus = bReleaseAccess();
		}

		public int Flush()
		{
			int iRet = -1;
			// m_LastCheckTime starts at DateTime.MinValue, so the first call always asks the
			// remote side. After a Send succeeding at 10.0 s, a Flush at 11.5 s returns 1 with no
			// I/O, while one at 12.0 s sends Reserved5.
			TimeSpan ts = DateTime.Now - m_LastCheckTime;
			if (ts.TotalSeconds < 2)
			{
				return PATCheckQuickValid;
			}
			csRemoteHMIMsg csMsg = new csRemoteHMIMsg(csRemoteHMIMsg.CallKind.Reserved5);
			csRemoteHMIMsg cmdMsgRet;
			bool fSuccess = SendAndReceive(csMsg, out cmdMsgRet, 0);
			// The time is refreshed even when the request fails, so the previous cached value is
			// returned for the next two seconds.
			m_LastCheckTime = DateTime.Now;
			if (fSuccess)
			{
				PATCheckQuickValid = cmdMsgRet.IntRetval;
				iRet = cmdMsgRet.IntRetval;
			}
			return iRet;
		}

		/// <summary>
		/// Request GARDEZO to execute a call and return data.
		/// </summary>
		/// <param name="device">
		/// Select Device to communicate with.
		/// </param>
		/// <param name="byteSend">
		/// First byte - Amount of Data to follow.
		/// Send Data
		/// </param>
		/// <param name="byteReceive">
		/// First byte - Amount of Data to follow.
		/// Recceived Data.
		/// </param>
		/// <returns>
		/// Integer to describe the sucess/failure of the operation.
		/// </returns>
		[Obsolete("This method is depreceated. Use CommInterfaces.ICommunication.SendReceive instead.")]
		public int Exchange(int device, byte[] byteSend, byte[] byteReceive, int waitms)
		{
			Packet iSendObj = new Packet();
			Packet iReceiveObj = new Packet();
			// The first byte of byteSend gives the payload length, so byteSend needs byteSend[0] +
			// 1 bytes; {3, a, b, c} sends a, b, c.
			int iSend = byteSend[0];
			iSendObj.Sequence = (byte)device;
			iSendObj.Payload = new byte[iSend];

			//The first byte is the length field we don't need it. So assign data from [1] to [iSend+1]
			for (int i = 0; i < iSend; i++)
			{
				iSendObj.Payload[i] = byteSend[i + 1];
			}

			int iRes = Send(device, iSendObj, iReceiveObj, waitms);

			if (iReceiveObj.Payload != null)
			{
				// The reply is written back length-prefixed, so a reply x, y gives {2, x, y}, and
				// byteReceive must hold Length + 1 bytes.
				byteReceive[0] = (byte)(iReceiveObj.Payload.Length);
				iReceiveObj.Payload.CopyTo(byteReceive, 1);
			}

			return iRes;

		}

		[Obsolete("This method is depreceated. Use CommInterfaces.ICommunication.SendWriteWithResponse instead.")]
		public int ExchangeWithResponse(int device, byte[] byteSend, byte[] byteReceive, int waitms)
		{
			Packet iSendObj = new Packet();
			Packet iReceiveObj = new Packet();
			int iSend = byteSend[0];
			iSendObj.Sequence = (byte)device;
			iSendObj.Payload = new byte[iSend];

			//The first byte is the length field we don't need it. So assign data from [1] to [iSend+1]
			for (int i = 0; i < iSend; i++)
			{
				iSendObj.Payload[i] = byteSend[i + 1];
			}

			int iRes = Receive(device, iSendObj, iReceiveObj, waitms);

			if (iReceiveObj.Payload != null)
			{
				// Unlike Exchange, no length byte is written; the reply starts at byteReceive[0].
				iReceiveObj.Payload.CopyTo(byteReceive, 0);
			}

			return iRes;

		}

		#region IDisposable Members

		public void Dispose()
		{
			// Closes the streams only when the client is Connected, as Reset does.
			Reset();
		}

		#endregion

		private bool bSafeAccess(int waitms)
		{
			try
			{
				// A wait of 0 tests the lock without blocking; an abandoned mutex or a null
				// cmdLock throws, which is logged and reported as false.
				bool fSuccess = cmdLock.WaitOne(waitms, false);
				if (!fSuccess)
					return fSuccess;
			}
			catch (Exception ex)
			{
				Logger2.Log(ex);
				return false;
			}
			return true;
		}

		private bool bReleaseAccess()
		{
			try
			{
				// ReleaseMutex throws when the calling thread does not own the mutex; that is
				// logged and reported as false.
				cmdLock.ReleaseMutex();
			}
			catch (Exception ex)
			{
				Logger2.Log(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets or sets the maximum message data size.
		/// </summary>
		public uint MaxMessageDataSize
		{
			get { return this.maxMessageDataSize; }
			set { this.maxMessageDataSize = value; }
		}

		/// <summary>
		/// Gets or sets the maximum block data size.
		/// </summary>
		public uint MaxBlockDataSize
		{
			get { return this.maxBlockDataSize; }
			set { this.maxBlockDataSize = value; }
		}
	}
}
