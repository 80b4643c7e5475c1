/*
 * Answers a drive status request from the status object the injected service currently holds. If a
 * status exists and reports the drive online, it replies 200 with the connection flag, the drive
 * name and a language key for the device status. Otherwise it asks the service for a fresh status
 * and replies 500 with a connecting key, so a caller has to ask again to see the new status.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
namespace ServiceHandlers
{
	public class DriveOnlineStatusHandler : ActionHandlerBase<DriveOnlineStatusRequest, DriveOnlineStatusResponse>
	{
		private readonly ILogger _logger;
		private readonly ContainerSource _driveOnlineService;
		public DriveOnlineStatusHandler (ILogger logger, ContainerSource driveOnlineService)
            : base ( actionName: "driveOnlineStatus", isEnabled: true )
        {
			this._logger = logger;
			this._driveOnlineService = driveOnlineService;
		}

		#region implemented abstract members of ActionHandlerBase

		protected override void Execute(DriveOnlineStatusRequest className, ResponseCallback<DriveOnlineStatusResponse, ErrorMessages> response)
		{
			this._logger.DebugFormat ("Executing action {0}", (object)this);

			// A missing status and a status reporting the drive offline both fall through to the
			// update request and the 500 reply below.
			if (this._driveOnlineService.CurrentOnlineStatus != null) {
				if (this._driveOnlineService.CurrentOnlineStatus.DriveOnline) {
						
					// Starts empty so that a null drive name is sent as an empty string rather
					// than null.
					var driveName = "";

					if (this._driveOnlineService.CurrentOnlineStatus.AntriebsName != null) {
						driveName = this._driveOnlineService.CurrentOnlineStatus.AntriebsName;
					}
				
					response ((HttpStatusCode)200, new DriveOnlineStatusResponse () {
						Connected = this._driveOnlineService.CurrentOnlineStatus.DriveOnline,
						DriveName = driveName,
                        StatusLanguageId = GetUpperCasedDriveStatusLanguageId(_driveOnlineService.CurrentOnlineStatus.DeviceStatus),
					});

					return;

				}
			}

			// Only starts a refresh: this reply does not wait for it, so only a later call can see
			// the result.
			_driveOnlineService.RequestOnlineStatusUpdate();

			response ((HttpStatusCode)500,new DriveOnlineStatusResponse (){
				Connected = false,
                StatusLanguageId = "DRIVE.STATUS.CONNECTING"
			});

		}



	    private string GetUpperCasedDriveStatusLanguageId(DriveStatus deviceStatus)
	    {

	        switch (deviceStatus)
	        {
                case DriveStatus.Ready:
	                return "DRIVE.STATUS.READY";
                case DriveStatus.NotReady:
                    return "DRIVE.STATUS.NOTREADY";
                case DriveStatus.ActiveFault:
                    return "DRIVE.STATUS.ACTIVEFAULT";
                case DriveStatus.ActiveAlarm:
                    return "DRIVE.STATUS.ACTIVEALARM";
                case DriveStatus.MotorRunning:
                    return "DRIVE.STATUS.MOTOR_RUNNING";
                default:
                    // An unmapped status is logged and reported with the same key as the
                    // not-yet-online reply.
                    _logger.FatalFormat("Unkown DeviceStatus {0}",deviceStatus);
	                return "DRIVE.STATUS.CONNECTING";
            }
        }

        #endregion
    }
}
