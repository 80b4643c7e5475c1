/*
 * Holds one device-information entry, a DeviceInfoType paired with its text value; both are fixed
 * in the constructor because the property setters are private.
 */
using GARDEZO.Core.Device.Identification;

namespace App
{
	public class DeviceInfoItem : IDeviceInfo
	{
		private DeviceInfoType type;

		private string value;

		public DeviceInfoItem(DeviceInfoType infoType, string infoValue)
		{
			Type = infoType;
			Value = infoValue;
		}

		public DeviceInfoType Type
		{
			get
			{
				return type;
			}
			private set
			{
				type = value;
			}
		}

		public string Value
		{
			get
			{
				return this.value;
			}
			private set
			{
				this.value = value;
			}
		}
	}
}
