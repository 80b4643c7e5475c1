/*
 * Wraps another data link and can mute it: while Reserved is true, bytes arriving from the inner
 * link are not re-raised and bytes passed to Transmit are not sent. Both directions are logged
 * before the reservation check, so discarded traffic still shows in the log. Connect, Dispose and
 * State pass straight through to the inner link.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;

namespace App
{
	public class ReservableDataLink : IDataLink, IMessageChannelReserver
	{
		readonly IDataLink          dataLink;
		readonly ILogger            logger;
		bool                        reserved;

		public ReservableDataLink(IDataLink dataLink,
		                                   ILogger   logger)
		{
			this.dataLink = dataLink;
			this.logger = logger;
			this.dataLink.DataReceived += OnDataReceived;
		}

		public event DataReceived DataReceived;

		void OnDataReceived(IMessageChannel        sender,
		                                  byte[]        data)
		{
			logger.LogDataEvent("Protocol Data Received", data);

			if (Reserved)
			{
				logger.Debug("Message is discarded, the channel is reserved.");
				return;
			}

			// Subscribers see this wrapper, not the inner link, as the sender.
			DataReceived?.Invoke(this, data);
		}

		public void Transmit(byte[] message)
		{
			logger.LogDataEvent("Protocol Data Transmitted", message);

			if (Reserved)
			{
				logger.Debug("Message is discarded, the channel is reserved.");
				return;
			}

			dataLink.Transmit(message);
		}

		public string Name => "Protocol " + dataLink.Name;

		public string ShortName => "Protocol " + dataLink.Name;

		public bool Reserved { get => reserved; set => reserved = value; }


		public void Dispose()
		{
			dataLink.Dispose();
		}

		public void Connect()
		{
			dataLink.Connect();
		}

		public DataLinkState State => dataLink.State;
	}
}
