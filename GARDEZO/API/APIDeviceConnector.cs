/*
 * Connector for API version 1: drives from the factory are returned unwrapped, and DisposeDevice
 * passes any non-null drive straight back to the factory's AttachDevice.
 */
using App;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Transport.HMI.CAN;

namespace GARDEZO.API
{
    /// <summary>
    /// Connector for device communication
    /// </summary>
	public class APIDeviceConnector : DeviceConnector<IDrive>
	{
		#region Constructor
		internal APIDeviceConnector()
		{
		}
		#endregion

		protected override IDrive CreateDevice(IDrive device)
		{
		    return device;
		}
		protected override void ReleaseDevice(IDriveFactory device, IDrive apiDevice)
		{
		    if (apiDevice != null)
			{
				device.AttachDevice(apiDevice);
			}
		}
    }
}
