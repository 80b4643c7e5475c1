/*
 * Reads the description of one application from a device: ReadApplicationInfo sends a two-byte
 * request through the protocol object held by ProtocolCommandBase and turns the reply's data bytes
 * into an ApplicationInfo2 structure.
 */
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class ApplicationNameReader : ProtocolCommandBase, IApplicationNameObject
    {
        public ApplicationNameReader(ISyncDeviceProtocol deviceProtocol, ILogger logger, bool isLittleEndian = false)
            : base(deviceProtocol, logger, isLittleEndian)
        {
        }

        /// <summary>
        /// Byte 1: Application number<br></br>
        /// Byte 2: for future use, reserved
        /// </summary>
        public IApplicationInfoStructure ReadApplicationInfo(byte applicationNumber)
        {
            var requestData = new byte[2];
            requestData[0] = applicationNumber;
            requestData[1] = 0x00;
            IDeviceProtocolMessage response;
            protocol.SendRead(
                new DeviceProtocolMessage(17, requestData,
                MessageType.ANSWER), out response);
            // A zero first data byte means no application info, and the method returns null, so
            // callers must check for it; the reply must hold at least one data byte.
            if (response.Data[0] != 0x00)
            {
                return new ApplicationInfo2(response.Data);
            }
            return null;
        }
    }
}
