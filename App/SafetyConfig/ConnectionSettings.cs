/*
 * Groups the settings for one data link: its kind, port, IP address, COM port and baud rate.
 */
namespace App.SafetyConfig
{
    public class ConnectionSettings
    {
        DataLinkKind _type;
        string _port;
        string _ip;
        string _comPort;
        int _baudRate;

        public ConnectionSettings()
        {
            // The link kind defaults to Profibus. All string fields start null and BaudRate starts
            // at zero until a caller sets them.
            ConnectionType = DataLinkKind.Profibus;
        }

        public DataLinkKind ConnectionType
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public string ComPort
        {
            get { return _comPort; }
            set { _comPort = value; }
        }

        public int BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }
    }
}
