namespace GARDEZO.Core.Communication.Media 
{
    /// <summary>
    /// The device id is an int that selects one device on a shared bus.
    /// </summary>
    public interface IBusDeviceSelector
    {
        /// <summary>
        /// Device identification.
        /// </summary>
        int DeviceId { get; }
    }
}
