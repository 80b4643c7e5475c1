/*
 * Adapts the generic connector to API version 0: each drive the factory connects is wrapped in a
 * new V0.Device, and disposing hands the wrapped drive back to the factory.
 */
using App;
using GARDEZO.API.V0;
using GARDEZO.Core.Common.Communication;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Transport.HMI.CAN;

namespace GARDEZO.API
{
    /// <summary>
    /// Connector for device communication
    /// </summary>
	public class API0DeviceConnector : DeviceConnector<V0.Device>
	{
		#region Constructor
		internal API0DeviceConnector()
		{
		}
		#endregion

		protected override V0.Device CreateDevice(IDrive device)
		{
		    return new V0.Device(device);
		}
		protected override void ReleaseDevice(IDriveFactory device, V0.Device apiDevice)
		{
		    // A null device is skipped.
		    if (apiDevice != null)
			{
				device.AttachDevice(apiDevice.OriginalObject);
			}
		}
    }
}
