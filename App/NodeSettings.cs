/*
 * Holds a node's device id and bus rate, and uses 50 when the rate is 0 or omitted. For example,
 * new NodeSettings(5) gives "Device Id: 5 BaudRate: 50".
 */
using System;

namespace App
{
    public class NodeSettings
    {
        private int _deviceId;
        private uint _baudRate;

        public NodeSettings(int deviceId, uint baudRate = 0)
        {
            DeviceId = deviceId;
            BaudRate = baudRate == 0 ? 50u : baudRate;
        }

        public int DeviceId
        {
            get { return _deviceId; }
            private set { _deviceId = value; }
        }

        public uint BaudRate
        {
            get { return _baudRate; }
            // The rate can still be changed after construction, and Description reads the current
            // value.
            set { _baudRate = value; }
        }

        public string Description
        {
            get
            {
                return String.Format("Device Id: {0} BaudRate: {1}", DeviceId, BaudRate);
            }
        }
    }
}
