/*
 * Holds an instrument connection's host, inbound and outbound ports, baud rate and open timeout,
 * and formats them into one summary string. Only the constructor applies default ports; the
 * setters store any value unchanged.
 */
namespace App
{
    public class ConnectionSettings3
    {
        private string hostName; // Address
        private int portIn; // Port
        private int portOut; // Port for instrument to get data
        private int openConnectionTimeout; // Timeout for try to open instrument
        private int baudRate; // BaudRate

        public ConnectionSettings3(string hostName, int portIn, int portOut, int baudRate, int openConnectionTimeout)
        {
            BaudRate = baudRate;
            HostName = hostName;
            // A zero port means unset: portIn 0 becomes 65390, while 5000 stays 5000. Setting
            // PortIn to 0 later keeps 0.
            PortIn = portIn == 0 ? 65390 : portIn;
            PortOut = portOut == 0 ? 65391 : portOut;
            OpenConnectionTimeout = openConnectionTimeout;
        }

        public string HostName { get { return hostName; } set { hostName = value; } }
        public int PortIn { get { return portIn; } set { portIn = value; } }
        public int PortOut { get { return portOut; } set { portOut = value; } }
        public int OpenConnectionTimeout { get { return openConnectionTimeout; } set { openConnectionTimeout = value; } }
        public int BaudRate { get { return baudRate; } set { baudRate = value; } }

        /// <summary>
        /// A zero baud rate is shown as decoded placeholder text rather than "0".
        /// </summary>
        public string Summary => string.Format(EncodedStrings.DecodeString(6721), HostName, PortIn, PortOut, BaudRate == 0 ? EncodedStrings.DecodeString(3470) : BaudRate.ToString());
    }
}
