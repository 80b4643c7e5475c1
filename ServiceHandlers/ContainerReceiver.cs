/*
 * Holds the last DriveEntry received, readable and settable only within this assembly.
 */
namespace ServiceHandlers
{
    public class ContainerReceiver
    {
        internal DriveEntry LastReceivedContainer { get; set; }
    }
}
