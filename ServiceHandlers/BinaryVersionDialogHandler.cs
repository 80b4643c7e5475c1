/*
 * Builds the warning for a mismatch between the major version of the last received container and
 * the VSE software major reported by the connected unit. It plugs into the shared dialog flow by
 * overriding AddVersionMessages, which the base Execute calls only when a unit service tool is
 * present. The dialog is filled only when the two majors differ.
 */
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class BinaryVersionDialogHandler : IncompatibleVersionDialogHandler {
    private readonly ContainerReceiver lastReceivedContainerHolder;

    public BinaryVersionDialogHandler(ContainerSource doorDriveAndLockPublisher, ContainerReceiver lastReceivedContainerHolder, ILogger logPublisher)
      : base("displayIncompatibleBinaryVersionInfoDialog", doorDriveAndLockPublisher, logPublisher) {
      this.lastReceivedContainerHolder = lastReceivedContainerHolder;
    }

    protected override void AddVersionMessages(ref DisplayIncompatibleVersionInfoDialogResponse response) {
      // Without a container holder the response stays as the base built it: warning title, empty
      // message list, dialog flag untouched.
      if (this.lastReceivedContainerHolder != null) {
        const string modalTextLangId = "MODALS.CONTAINER_AND_VSE_VERSIONS";

        string[] modalParameters = new string[2];
        // This is the major and a zero-padded three-digit minor, so major 2 and minor 5 give
        // "2.005".
        modalParameters[0] = string.Format("{0}.{1:000}", this.lastReceivedContainerHolder.LastReceivedContainer.Version.Major, this.lastReceivedContainerHolder.LastReceivedContainer.Version.Minor);
        modalParameters[1] = this.context.IndependentUnitServiceTool.MonitorValues.VseBinaryVersion;

        Message containerAndVseVersionMessage = ErrorFactory.CreateMessage(modalTextLangId, modalParameters);

        // Only the major numbers are compared. With VSE major 3 and container major 2 the
        // parameter file suggestion is shown, while equal majors add nothing.
        if (this.context.IndependentUnitServiceTool.MonitorValues.VseSwMajor >
            this.lastReceivedContainerHolder.LastReceivedContainer.Version.Major) {
          response.DisplayDialog = true;
          response.Messages = ErrorFactory.CreateMessageList(
            containerAndVseVersionMessage,
            ErrorFactory.CreateMessage("MODALS.RECREATE_PARAMETER_FILE_SUGGESTION"));
        } else if (this.context.IndependentUnitServiceTool.MonitorValues.VseSwMajor <
                   this.lastReceivedContainerHolder.LastReceivedContainer.Version.Major) {
          response.DisplayDialog = true;
          response.Messages = ErrorFactory.CreateMessageList(
            containerAndVseVersionMessage,
            ErrorFactory.CreateMessage("MODALS.UPDATE_VSE_SUGGESTION"));
        }
      }
    }
  }
}
