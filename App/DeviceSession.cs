/*
 * Gives the app a concrete DriveBase built on a device connection and a logger, with the other
 * drive services optional.
 */
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Device.Identification;

namespace App
{
	public class DeviceSession : DriveBase
	{
		/// <summary>
		/// Arguments are put in the order the base constructor expects, and optional services that
		/// are left out go to it as null.
		/// </summary>
		public DeviceSession(IDeviceConnection cConnection, ILogger logger, ICachedVariableValueService cValueService = null, IDeviceControlInterface cDevCtrl = null, IFaultDiagnostics cFaultDiag = null, IDeviceInfoService cDevInfo = null, IReferenceFactory cRefFactory = null)
			: base(cValueService, cDevCtrl, cFaultDiag, cDevInfo, cConnection, cRefFactory, logger) { }
	}
}
