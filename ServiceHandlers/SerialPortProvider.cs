using System.Collections.Generic;
using System.IO.Ports;

namespace ServiceHandlers
{
    /// <summary>
    /// The serial ports of this machine.
    /// </summary>
    public class SerialPortProvider
    {
        public IEnumerable<string> GetAvailableSerialPorts()
        {
            return SerialPort.GetPortNames();
        }
    }
}
