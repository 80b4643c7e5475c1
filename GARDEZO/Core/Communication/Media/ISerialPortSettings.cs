/*
 * Serial port settings; only BaudRate can be set. Parity and stop bits use their own enums here,
 * numbered from 0 in the order declared, so StopBits None is 0.
 */
namespace GARDEZO.Core.Communication.Media
{
    public interface ISerialPortSettings
    {
        string PortName { get; }
        int BaudRate { get; set; }
        SerialPortParity ParityBit { get; }
        SerialPortStopBits StopBit { get; }
        string Name { get; }
    }

    public enum SerialPortParity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }

    public enum SerialPortStopBits
    {
        None,
        One,
        Two,
        OnePointFive
    }
}
