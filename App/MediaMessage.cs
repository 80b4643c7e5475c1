/*
 * Wraps a byte array as a message data field; the constructor and setter store the given reference
 * without copying.
 */
using GARDEZO.Core.Transport.Mboot.Protocol;

namespace App
{
	internal class MediaMessage : IMediaMessage
	{
		private byte[] m_dataField;

		public MediaMessage(byte[] dataField)
		{
			m_dataField = dataField;
		}

		public byte[] DataField
		{
			get
			{
				return m_dataField;
			}

			set
			{
				m_dataField = value;
			}
		}
	}
}
