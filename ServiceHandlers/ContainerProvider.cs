/*
 * Supplies the current container: one set explicitly takes precedence, otherwise the receiver's
 * last received container is returned.
 */
namespace ServiceHandlers {
  public class ContainerProvider {
    private readonly ContainerReceiver containerReceiver;

    private DriveEntry overrideContainer;

    public ContainerProvider(ContainerReceiver receiver) {
      containerReceiver=receiver;
    }

    internal DriveEntry Container {
      get {
        return overrideContainer ?? containerReceiver.LastReceivedContainer;
      }
      // Assigning null restores the fallback to the receiver's container.
      set {
        overrideContainer=value;
      }
    }
  }

}
