/*
 * Sets the baud rate, returning no success flag or status.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface ISerialChannelObject
    {
        void SetBaudRate(BaudRate baudRate);
    }
}
