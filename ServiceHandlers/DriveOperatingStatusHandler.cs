/*
 * Reports the drive's operating state by reading the status bit field and speed from the connected
 * unit's operating status monitor, turning four flags into booleans. The reply is OK with these
 * values when the service tool exists and is ready. Otherwise it is InternalServerError with a
 * no-connection error and an empty response.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using IndcomStatusBit = App.Configuration.StatusFlags;
namespace ServiceHandlers {
  public class DriveOperatingStatusHandler : ActionHandlerBase<GetDriveOperatingStatusRequest, GetDriveOperatingStatusResponse> {
    private readonly ContainerSource doorDriveAndLockPublisher;
    private readonly ILogger logPublisher;

    public DriveOperatingStatusHandler(ContainerSource doorDriveAndLockPublisher, ILogger logPublisher)
      : base("getDriveOperatingStatus", true, null) {
      this.doorDriveAndLockPublisher = doorDriveAndLockPublisher;
      this.logPublisher = logPublisher;
    }

    protected override void Execute(GetDriveOperatingStatusRequest requestDataObject,
      ResponseCallback<GetDriveOperatingStatusResponse, ErrorMessages> onAction) {
      this.logPublisher.Trace("Executing action {0}", this);

      GetDriveOperatingStatusResponse responseObject = new GetDriveOperatingStatusResponse();

      if ((this.doorDriveAndLockPublisher.IndependentUnitServiceTool != null) &&
          this.doorDriveAndLockPublisher.IndependentUnitServiceTool.IndcomServiceToolReady) {
        var indcomOperatingStatusMonitor =
          this.doorDriveAndLockPublisher.IndependentUnitServiceTool.IndcomOperatingStatusMonitor;

        // Each flag is tested by masking the status with its bit, and a nonzero result means set.
        // A status holding only the RUN and FAULT bits yields Run and Fault true and Ready and
        // Alarm false.
        if ((indcomOperatingStatusMonitor.Status & IndcomStatusBit.SERVICETOOL_READY) > 0) {
          responseObject.Ready = true;
        } else {
          responseObject.Ready = false;
        }

        if ((indcomOperatingStatusMonitor.Status & IndcomStatusBit.RUN) > 0) {
          responseObject.Run = true;
        } else {
          responseObject.Run = false;
        }

        if ((indcomOperatingStatusMonitor.Status & IndcomStatusBit.FAULT) > 0) {
          responseObject.Fault = true;
        } else {
          responseObject.Fault = false;
        }

        if ((indcomOperatingStatusMonitor.Status & IndcomStatusBit.ALARM) > 0) {
          responseObject.Alarm = true;
        } else {
          responseObject.Alarm = false;
        }

        // Speed is copied from the monitor as it is.
        responseObject.Speed = indcomOperatingStatusMonitor.Speed;

        onAction(HttpStatusCode.OK, responseObject, null);
      } else {
        this.logPublisher.Warn("No Connection!");

        // This uses the same error key and status as the drive control handler when the tool is
        // missing or not ready.
        ErrorMessages errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");

        onAction(HttpStatusCode.InternalServerError, new GetDriveOperatingStatusResponse(), errors);
      }
      }
  }
}
