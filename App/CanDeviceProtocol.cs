/*
 * Exposes one CAN node on one adapter as a synchronous device protocol. It passes every call, with
 * the port and the node's device id, to an ICanAdapterProvider, which defaults to
 * DefaultCanProvider and so to the shared static registry. Connect must come before any send or
 * any read of State, because the registry rejects node ids that were never added. A call with no
 * explicit timeout falls back to the constructor's timeout, and outgoing data is logged as hex at
 * debug level.
 */
using System.IO;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.CAN;


namespace App
{
    public class CanDeviceProtocol : ISyncDeviceProtocol
    {
        private readonly ILogger _logger;
        private readonly ICanAdapter _port;
        private readonly NodeSettings _device;

        private uint _timeOut;

        private uint TimeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        private readonly ICanAdapterProvider _canAdapterProvider;

        public CanDeviceProtocol(ICanAdapter port, NodeSettings device, uint timeOut, ILogger logger, ICanAdapterProvider canAdapterProvider = null)
        {
            // A null provider means DefaultCanProvider, so protocols on the same driver id share
            // one registry session.
            if (canAdapterProvider == null)
                canAdapterProvider = new DefaultCanProvider();
            _canAdapterProvider = canAdapterProvider;
            TimeOut = timeOut;
            _logger = logger;
            _port = port;
            _device = device;
        }
        
        public void Connect()
        {
            // Adding must come first, because ChangeBaudRate looks the node up and throws if it is
            // absent. Its sharing check also counts this node, so the rate is applied only when no
            // other node uses the driver or handle.
            _canAdapterProvider.AddInstance(_port, _device.DeviceId, _device.BaudRate, _logger);
            _canAdapterProvider.ChangeBaudRate(_port, _device.DeviceId, _device.BaudRate, _logger);
        }

        public ProtocolState State 
        { 
            get
            {
                return _canAdapterProvider.GetState(_port, _device.DeviceId, _logger);
            }
        }

        public void SendRead(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0)
        {
            LogSend("Sending", outMessage.Data);
            // A timeout of 0 means the constructor's value: with TimeOut 500 and timeout 0, the
            // read waits with 500.
            if (timeout == 0)
                timeout = (int)TimeOut;
            _canAdapterProvider.SendRead(_port, _device.DeviceId, (uint)timeout, outMessage, out inMessage, _logger);

            LogSend("Send End", outMessage.Data);
        }
        

        public void SendWriteWithResponse(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage,
            int timeout = 0)
        {
            LogSend("Sending", outMessage.Data);
            if (timeout == 0)
                timeout = (int) TimeOut;
            _canAdapterProvider.SendWriteWithResponse(_port, _device.DeviceId, (uint)timeout, outMessage, out inMessage, _logger);
			LogSend("Send End", outMessage.Data);
        }

        /// <summary>
        /// Logs the send.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="data">The data.</param>
        private void LogSend(string prefix, byte[] data)
        {
            using (StringWriter sw = new StringWriter())
            {
                sw.Write(prefix);
                if (data != null)
                {
                    sw.Write(" Length: " + data.Length + " Data: ");
                    foreach (byte b in data)
                    {
                        // Bytes are written with no separators, so {0x01, 0xAB} logs as "Sending
                        // Length: 2 Data: 0x010xAB". Null data logs only the prefix.
                        sw.Write("0x" + b.ToString("X2"));
                    }
                }
                _logger.Debug(sw.ToString());
            }
        }

        public void SendWrite(IDeviceProtocolMessage outMessage)
        {
            LogSend("Sending", outMessage.Data);
            // This send has no timeout parameter and always uses the constructor's timeout.
            _canAdapterProvider.SendWrite(_port, _device.DeviceId, TimeOut, outMessage, _logger);
        }

        public void Disconnect()
        {
            // Removes this node; the registry disposes the shared session once the driver has no
            // handles left.
            _canAdapterProvider.DisposeInstance(_port, _device.DeviceId);
        }
		
        public string  Description
        {
            get
            {
                return _device.Description;
            }
        }
        
    }
}
