/*
 * Wraps one serial port built from a SerialPortSettings value and turns its callbacks into this
 * object's events: Updated after received bytes are stored for GetBytes, Deleted on a port error,
 * and ValueChanged with error text. The constructor only builds the port. Refresh closes any old
 * port and opens a new one, SetValue rebuilds the port and reopens it only if it was open, and
 * Commit closes it. Bind, SetValue and both port callbacks report failures through ValueChanged
 * rather than throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Threading;
using App;
namespace Serial
{
	[Serializable]
	public class SerialComm : IDataItem
	{
		private NonFinalizingSerialPort m_sp;
		private SerialPortSettings m_spSettings;
		/// <summary>
		/// Bytes from the latest DataReceived callback; each read replaces the array, so GetBytes
		/// returns only the last batch.
		/// </summary>
		private byte[] m_iReceivedMessage;
		private EventHandler DataReceivedEvent;
		private EventHandler ErrorReceivedEvent;
		private ErrorHandler ErrorInfoEvent;
		/// <summary>
		/// Stores handlers in DataReceivedEvent. The compare-exchange loop retries until no other
		/// thread has swapped the delegate between the read and the write.
		/// </summary>
		public event EventHandler Updated
		{
			add
			{
				EventHandler eventHandler = this.DataReceivedEvent;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.DataReceivedEvent, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.DataReceivedEvent;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.DataReceivedEvent, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		/// <summary>
		/// Same lock-free pattern, on ErrorReceivedEvent.
		/// </summary>
		public event EventHandler Deleted
		{
			add
			{
				EventHandler eventHandler = this.ErrorReceivedEvent;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ErrorReceivedEvent, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.ErrorReceivedEvent;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ErrorReceivedEvent, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		/// <summary>
		/// Same lock-free pattern, on ErrorInfoEvent, whose handlers take a text message.
		/// </summary>
		public event ErrorHandler ValueChanged
		{
			add
			{
				ErrorHandler handler = this.ErrorInfoEvent;
				ErrorHandler handler2;
				do
				{
					handler2 = handler;
					ErrorHandler value2 = (ErrorHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange<ErrorHandler>(ref this.ErrorInfoEvent, value2, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				ErrorHandler handler = this.ErrorInfoEvent;
				ErrorHandler handler2;
				do
				{
					handler2 = handler;
					ErrorHandler value2 = (ErrorHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange<ErrorHandler>(ref this.ErrorInfoEvent, value2, handler2);
				}
				while (handler != handler2);
			}
		}
		public SerialComm(SerialPortSettings settings)
		{
			this.m_spSettings = settings;
			this.InitializePort();
		}
		/// <summary>
		/// Closes and disposes the port if Commit has not already done so.
		/// </summary>
		~SerialComm()
		{
			this.Commit();
		}
		/// <summary>
		/// Builds a closed port, hooks both callbacks and copies each setting; the port is not
		/// opened here.
		/// </summary>
		private void InitializePort()
		{
			this.m_sp = new NonFinalizingSerialPort();
			this.m_sp.DataReceived += new SerialDataReceivedEventHandler(this.OnDataReceived);
			this.m_sp.ErrorReceived += new SerialErrorReceivedEventHandler(this.OnErrorReceived);
			this.m_sp.PortName = this.m_spSettings.PortName;
			this.m_sp.BaudRate = this.m_spSettings.BaudRate;
			this.m_sp.Parity = this.m_spSettings.Parity;
			this.m_sp.DataBits = this.m_spSettings.DataBits;
			this.m_sp.StopBits = this.m_spSettings.StopBits;
			this.m_sp.ReadTimeout = this.m_spSettings.ReadTimeout;
			this.m_sp.WriteTimeout = this.m_spSettings.WriteTimeout;
		}
		/// <summary>
		/// Raises only when a handler is attached, and prefixes the message with a fixed text.
		/// </summary>
		private void RaiseError(string message)
		{
			if (this.ErrorInfoEvent != null)
			{
				this.ErrorInfoEvent(this, EncodedStrings.DecodeString(79681) + message);
			}
		}
		/// <summary>
		/// Closes any earlier port, then builds a new port and opens it.
		/// </summary>
		public void Refresh()
		{
			this.Commit();
			this.InitializePort();
			this.m_sp.OpenWithoutFinalizer();
		}
		/// <summary>
		/// Unhooks the handlers before closing so no callback runs during shutdown. using disposes
		/// the port captured at entry even though the field is then nulled, and the null field
		/// makes later calls do nothing. Any failure is rethrown as a new Exception whose message
		/// includes the original one.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA0060:AssignCertainObjectsToNull")]
		public void Commit()
		{
			try
			{
				if (this.m_sp != null)
				{
					using (this.m_sp)
					{
						this.m_sp.DataReceived -= new SerialDataReceivedEventHandler(this.OnDataReceived);
						this.m_sp.ErrorReceived -= new SerialErrorReceivedEventHandler(this.OnErrorReceived);
						this.m_sp.Close();
						this.m_sp = null;
					}
				}
			}
			catch (Exception ex)
			{
				string message = EncodedStrings.DecodeString(79710) + ex.Message;
				throw new Exception(message);
			}
		}
		public object GetValue()
		{
			return this.m_spSettings;
		}
		/// <summary>
		/// Does nothing when no port exists. An open port has both buffers discarded and is closed,
		/// then a fresh port is built from the stored settings and reopened only if the old one was
		/// open.
		/// </summary>
		public void SetValue(object settings)
		{
			bool wasOpen = false;
			try
			{
				if (this.m_sp != null)
				{
					if (this.m_sp.IsOpen)
					{
						wasOpen = true;
						this.m_sp.DiscardInBuffer();
						this.m_sp.DiscardOutBuffer();
						this.Commit();
					}
					this.InitializePort();
					if (wasOpen)
					{
						this.m_sp.OpenWithoutFinalizer();
					}
				}
			}
			catch (Exception ex)
			{
				this.RaiseError(EncodedStrings.DecodeString(79761) + ex.Message);
			}
		}
		public byte[] GetBytes()
		{
			return this.m_iReceivedMessage;
		}
		public Type GetValueType()
		{
			return typeof(SerialComm);
		}
		public string GetText()
		{
			return this.m_sp.PortName;
		}
		/// <summary>
		/// Writes source.Payload under a lock on the port object so concurrent calls do not
		/// interleave. At 9600 baud, payloads over 500 bytes go out in 500-byte pieces, so 1200
		/// bytes are written as 500, 500 and 200.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		public void Bind(IPayloadSource source)
		{
			try
			{
				if (this.m_sp != null)
				{
					NonFinalizingSerialPort port;
					Monitor.Enter(port = this.m_sp);
					try
					{
						if (source.Payload.Length > 500 & this.m_spSettings.BaudRate == 9600)
						{
							int offset = 0;
							do
							{
								int count = 500;
								if (source.Payload.Length - offset < count)
								{
									count = source.Payload.Length - offset;
								}
								this.m_sp.Write(source.Payload, offset, count);
								offset += count;
							}
							while (offset < source.Payload.Length);
						}
						else
						{
							this.m_sp.Write(source.Payload, 0, source.Payload.Length);
						}
					}
					finally
					{
						Monitor.Exit(port);
					}
				}
			}
			catch (Exception ex)
			{
				this.RaiseError(EncodedStrings.DecodeString(3207) + ex.Message);
			}
		}
		private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			try
			{
				// Reads every byte available now into a new array; a callback with nothing waiting
				// raises no event.
				int bytesToRead = this.m_sp.BytesToRead;
				if (bytesToRead != 0)
				{
					this.m_iReceivedMessage = new byte[bytesToRead];
					this.m_sp.Read(this.m_iReceivedMessage, 0, bytesToRead);
					if (this.DataReceivedEvent != null)
					{
						this.DataReceivedEvent(this, e);
					}
				}
			}
			catch (Exception ex)
			{
				this.RaiseError(EncodedStrings.DecodeString(79828) + ex.Message);
			}
		}
		private void OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			try
			{
				// On a framing error the unread input is discarded before the event is forwarded.
				if (e.EventType == SerialError.Frame)
				{
					this.m_sp.DiscardInBuffer();
				}
				if (this.ErrorReceivedEvent != null)
				{
					this.ErrorReceivedEvent(this, e);
				}
			}
			catch (Exception ex)
			{
				this.RaiseError(EncodedStrings.DecodeString(79883) + ex.Message);
			}
		}
	}
}
