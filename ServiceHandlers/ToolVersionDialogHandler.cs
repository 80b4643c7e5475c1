/*
 * Builds the warning for a mismatch between the tool's default container version and the VSE
 * software major reported by the connected unit. It does this by overriding the version message
 * step of the shared dialog flow. A dialog is requested only when the majors differ, and equal
 * majors leave the base response unchanged.
 */
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class ToolVersionDialogHandler : IncompatibleVersionDialogHandler {
    private readonly ContainerVersionSource defaultContainerVersionHolder;

    public ToolVersionDialogHandler(ContainerSource doorDriveAndLockPublisher, ContainerVersionSource defaultContainerVersionHolder, ILogger logPublisher)
      : base("displayIncompatibleVersionInfoDialog", doorDriveAndLockPublisher, logPublisher) {
      this.defaultContainerVersionHolder = defaultContainerVersionHolder;
    }

    protected override void AddVersionMessages(ref DisplayIncompatibleVersionInfoDialogResponse response) {
      const string modalTextLangId = "MODALS.TOOL_AND_VSE_VERSIONS";

      string[] modalParameters = new string[2];
      // This is formatted as the major and a three-digit minor, so major 4 and minor 12 give
      // "4.012".
      modalParameters[0] = string.Format("{0}.{1:000}", this.defaultContainerVersionHolder.DefaultContainerVersion.Major, this.defaultContainerVersionHolder.DefaultContainerVersion.Minor);
      modalParameters[1] = this.context.IndependentUnitServiceTool.MonitorValues.VseBinaryVersion;

      Message toolAndVseVersionMessage = ErrorFactory.CreateMessage(modalTextLangId, modalParameters);

      // When the unit's major is higher, the tool is advised to update. When it is lower, the
      // unit's VSE is.
      if (this.context.IndependentUnitServiceTool.MonitorValues.VseSwMajor >
          this.defaultContainerVersionHolder.DefaultContainerVersion.Major) {
        response.DisplayDialog = true;
        // Replaces the empty list from the base with the version line followed by the suggestion.
        response.Messages = ErrorFactory.CreateMessageList(
          toolAndVseVersionMessage,
          ErrorFactory.CreateMessage("MODALS.UPDATE_TOOL_SUGGESTION"));
      } else if (this.context.IndependentUnitServiceTool.MonitorValues.VseSwMajor <
                 this.defaultContainerVersionHolder.DefaultContainerVersion.Major) {
        response.DisplayDialog = true;
        response.Messages = ErrorFactory.CreateMessageList(
          toolAndVseVersionMessage,
          ErrorFactory.CreateMessage("MODALS.UPDATE_VSE_SUGGESTION"));
      }
    }
  }
}
