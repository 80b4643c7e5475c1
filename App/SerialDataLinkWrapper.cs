/*
 * Adapts a plain IDataLink to ISerialDataLink, with the event, transmit, connect, state, names and
 * disposal forwarded to the wrapped link. The baud-rate members never reach the wrapped link.
 */
using GARDEZO.Core.Communication.Media;

namespace App
{
	public class SerialDataLinkWrapper : ISerialDataLink
	{
		private readonly IDataLink actual;

		public SerialDataLinkWrapper(IDataLink actual)
		{
			this.actual = actual;
		}

		/// <summary>
		/// Subscriptions go straight onto the wrapped link's event, so the wrapped link raises them
		/// and removal must also go through here.
		/// </summary>
		public event DataReceived DataReceived
		{
			add
			{
				this.actual.DataReceived += value;
			}
			remove
			{
				this.actual.DataReceived -= value;
			}
		}

		public void Transmit(byte[] message)
		{
			this.actual.Transmit(message);
		}

		public string Name
		{
			get { return this.actual.Name; }
		}

		public string ShortName
		{
			get { return this.actual.ShortName; }
		}

		/// <summary>
		/// Disposing the wrapper disposes the wrapped link as well.
		/// </summary>
		public void Dispose()
		{
			this.actual.Dispose();
		}

		public void Connect()
		{
			this.actual.Connect();
		}

		public DataLinkState State
		{
			get { return this.actual.State; }
		}

		public bool ChangeBaudRate(int baudRate)
		{
			return true;
		}

		public void Connect(int baudrate)
		{
			this.Connect();
		}
	}
}
