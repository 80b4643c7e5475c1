using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Common.Identification;
using System;

namespace GARDEZO.API.V0
{
    /// <summary>
    ///     Provides useful methods to control an opened device connection.
    /// </summary>
    public class DeviceConnection : MappableBase<IDeviceConnection>
    {
        /// <summary>
        /// Wraps an already opened connection; every member forwards to the wrapped object, so
        /// state reads reflect the live connection rather than a copy.
        /// </summary>
        public DeviceConnection(IDeviceConnection original) : base(original)
        {
        }

        /// <summary>
        /// The timeout is passed through unchanged; the default of 0 lets the wrapped connection
        /// choose its own behaviour.
        /// </summary>
        public void ReConnect(int timeout = 0)
        {
            OriginalObject.ReConnect(timeout);
        }

        /// <summary>
        ///     The physical <see cref="DataLinkState" />.
        /// </summary>
        public DataLinkState DataLinkState
        {
            // Read on every access, so two reads may differ while the link changes.
            get { return OriginalObject.DataLinkState; }
        }

        /// <summary>
        ///     The logical <see cref="ProtocolState" />
        ///     of the uptime protocol of the communication library.
        /// </summary>
        public ProtocolState ProtocolState
        {
            get { return OriginalObject.ProtocolState; }
        }

        public string Identifier
        {
            get { return OriginalObject.Identifier; }
        }

        public DeviceType DeviceType
        {
            get { return OriginalObject.DeviceType; }
        }

        public Version ProtocolVersion
        {
            get { return OriginalObject.ProtocolVersion; }
        }

        public int DeviceId
        {
            get { return OriginalObject.DeviceId; }
        }
    }
}
