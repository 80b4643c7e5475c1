/*
 * Turns a drive control command string from the request into a call on the connected unit's
 * service tool and replies OK. It replies InternalServerError with a language-keyed error when the
 * tool is absent or not ready, or when the command is unknown. Each branch calls onAction exactly
 * once.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
namespace ServiceHandlers {
  public class DriveControlHandler : ActionHandlerBase<DriveControlRequest, DriveControlResponse> {
    private readonly ContainerSource doorDriveAndLockPublisher;
    private readonly ILogger logPublisher;

    public DriveControlHandler(ContainerSource doorDriveAndLockPublisher, ILogger logPublisher)
      : base("driveControl", true, null) {
      this.doorDriveAndLockPublisher = doorDriveAndLockPublisher;
      this.logPublisher = logPublisher;
    }

    protected override void Execute(DriveControlRequest requestDataObject,
      ResponseCallback<DriveControlResponse, ErrorMessages> onAction) {
      this.logPublisher.Trace("Executing action {0}", this);

      DriveControlResponse responseObject = new DriveControlResponse();

      // Both the tool's presence and its ready flag are checked before any command. The null check
      // must come first so that the ready flag is never read on a null tool.
      if ((this.doorDriveAndLockPublisher.IndependentUnitServiceTool != null) &&
          this.doorDriveAndLockPublisher.IndependentUnitServiceTool.IndcomServiceToolReady) {
        // Matching is exact and case-sensitive, so "start" falls to the default branch.
        switch (requestDataObject.Command) {
          case "START":
            this.doorDriveAndLockPublisher.IndependentUnitServiceTool.StartTest(true);

            onAction(HttpStatusCode.OK, responseObject, null);

            break;
          case "STOP":
            // STOP and COAST_STOP call the same method and differ only in the flag: false here and
            // true for a coast stop.
            this.doorDriveAndLockPublisher.IndependentUnitServiceTool.StopTest(false);

            onAction(HttpStatusCode.OK, responseObject, null);
            break;
          case "COAST_STOP":
            this.doorDriveAndLockPublisher.IndependentUnitServiceTool.StopTest(true);

            onAction(HttpStatusCode.OK, responseObject, null);
            break;
          case "RESET":
            this.doorDriveAndLockPublisher.IndependentUnitServiceTool.TryReset();

            onAction(HttpStatusCode.OK, responseObject, null);
            break;
          case "SPEED_CHANGE":
            // The requested speed is passed to the tool unchanged.
            this.doorDriveAndLockPublisher.IndependentUnitServiceTool.Speed = requestDataObject.Speed;

            onAction(HttpStatusCode.OK, responseObject, null);
            break;
          default:
            this.logPublisher.Warn("Error in controlling drive: unknown command!");

            ErrorMessages errors = ErrorFactory.CreateErrorMessages("ERROR.CONTROLLING_DRIVE");

            onAction(HttpStatusCode.InternalServerError, new DriveControlResponse(), errors);
            break;
        }
      } else {
        this.logPublisher.Warn("No Connection!");

        ErrorMessages errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");

        onAction(HttpStatusCode.InternalServerError, new DriveControlResponse(), errors);
      }
    }
  }
}
