/*
 * Asks a device over a synchronous protocol for the version of one numbered object and unpacks the
 * reply. The byte order comes from the littleEndian flag given to the constructor.
 */
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
	public class ObjectVersionReader : ProtocolCommandBase, IVersionObject
	{
		private enum VersionRequestKind:int
		{
			Version=1
		}

		public ObjectVersionReader(ISyncDeviceProtocol deviceProtocol, GARDEZO.Core.Common.Logger.ILogger logger, bool littleEndian)
			: base(deviceProtocol, logger, littleEndian)
		{
		}

		public bool GetVersion(byte objectNumber, out byte version, out short status)
		{
			// The request is three bytes: the 16-bit value 1, equal to VersionRequestKind.Version,
			// followed by the object number.
			byte[] array = new byte[3];
			EndianBitConverter.WriteUInt16(array, 0, 1, isLittleEndian);
			EndianBitConverter.WriteByte(array, 2, objectNumber, isLittleEndian);
			IDeviceProtocolMessage response;
			protocol.SendRead(new DeviceProtocolMessage(40, array, MessageType.ANSWER), out response, 0);
			// A nonzero status in the first two reply bytes is returned to the caller with version
			// 0 and false; with status 0, the version is the third byte.
			status = EndianBitConverter.ReadInt16(response.Data, 0, isLittleEndian);
			if (status != 0)
			{
				LogError(EncodedStrings.DecodeString(39328), null);
				version = 0;
				return false;
			}
			version = EndianBitConverter.ReadByte(response.Data, 2, isLittleEndian);
			return true;
		}
	}
}
