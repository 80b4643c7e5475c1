/*
 * Data contract of four connection settings: connectionType, ipAddress and port as strings, and
 * baudRate as an int.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetCommunicationParametersResponse
    {
        private string _connectionType;

        [DataMember(Name = "connectionType")]
        public string ConnectionType
        {
            get { return this._connectionType; }
            set { this._connectionType = value; }
        }

        private string _ipAddress;

        [DataMember(Name = "ipAddress")]
        public string IpAddress
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }

        /// <summary>
        /// Port is a string, not a number, so it arrives exactly as sent and must be parsed before
        /// numeric use.
        /// </summary>
        private string _port;

        [DataMember(Name = "port")]
        public string Port
        {
            get { return this._port; }
            set { this._port = value; }
        }

        /// <summary>
        /// An int with no default set, so an absent baudRate reads as 0.
        /// </summary>
        private int _baudRate;

        [DataMember(Name = "baudRate")]
        public int BaudRate
        {
            get { return this._baudRate; }
            set { this._baudRate = value; }
        }
    }
}
