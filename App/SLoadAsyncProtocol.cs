/*
 * Adapts a message channel to the asynchronous S-load protocol interface: data the channel raises
 * is re-raised with this object as sender, and Transmit is forwarded unchanged. Dispose detaches
 * the handler and drops the channel.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.SLoad;

namespace App
{
	public class SLoadAsyncProtocol : ISLoadAsyncProtocol, IDisposable
	{
		IMessageChannel                         channel;
		readonly ILogger              logger;

		public SLoadAsyncProtocol(IMessageChannel channel,
		                              ILogger   logger)
		{
			this.channel = channel;
			this.logger = logger;

			this.channel.DataReceived += OnDataReceived;
		}

		public event GARDEZO.Core.Transport.SLoad.DataReceived DataReceived;

		void OnDataReceived(IMessageChannel    sender,
		                                      byte[]    data)
		{
			DataReceived?.Invoke(this, data);
		}

		public void Transmit(byte[] message)
		{
			channel.Transmit(message);
		}

		public void Dispose()
		{
			// A null channel means Dispose already ran, so repeat calls do nothing.
			if (channel == null)
			{
				return;
			}

			channel.DataReceived -= OnDataReceived;
			channel =  null;
		}
	}
}
