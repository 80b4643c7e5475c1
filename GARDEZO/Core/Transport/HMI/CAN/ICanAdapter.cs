/*
 * Identifying properties of a CAN adapter, the port type that ICanDeviceProvider.GetActiveDevices
 * takes.
 */
namespace GARDEZO.Core.Transport.HMI.CAN
{
    public interface ICanAdapter
    {
        int DriverId { get; }
        int Handle { get; }
        int BoardType { get; }
        string Name { get; }
    }
}
