/*
 * Turns serial-port or host/port settings into one connection URI string, and treats two endpoints
 * as the same when those strings are equal.
 */
using System;

namespace App {
    public class UriConnectionSettings : IConnectionEndpoint {
        private string connUri = "rem://tcp://localhost:22666";

        public UriConnectionSettings(object settings)
        {
            if (settings is SerialPortSettings)
            {
                connUri = @"rem://pipe://" + ((SerialPortSettings)settings).PortName + ":" + ((SerialPortSettings)settings).BaudRate.ToString();
            }
            else
            {
                if (settings is ConnectionSettings2)
                {
                    connUri = @"rem://tcp://" + ((ConnectionSettings2)settings).Host + ':' + ((ConnectionSettings2)settings).Port;
                }
            }
        }

        public string ConnUri { get { return connUri; } }

        public bool IsSameEndpoint(IConnectionEndpoint other) {
            // Uses an ordinal, case-sensitive string comparison of the two URIs.
            return other.ConnUri.Equals(ConnUri);
        }

    }
}
