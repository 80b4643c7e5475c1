/*
 * These classes open connections to drives and report each drive's type and protocol state. Each
 * one derives from DeviceConnectionBase and overrides ConnectWithTimeout. SharedConnectionProtocol
 * connects, polls every 10 ms until a synchronous protocol reports Connected, and then reads the
 * device type through that protocol. Its serial, wrapped and asynchronous subclasses reuse that
 * path, and SerialProtocol opens at 9600 baud and switches rate afterwards. V100Protocol,
 * NxpProtocol and UnknownDeviceProtocol report a fixed type and take their state from the data
 * link alone. RefCountedProtocol counts users of each data link in a static table, and UserInfo
 * holds a language number and logging switches.
 */
namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Built from an asynchronous protocol, a synchronous one, or both. When the asynchronous
    /// protocol is present, WaitForConnection wraps it in a SyncProtocolAdapter and replaces
    /// SyncProtocol. Device detection and the NX channel object in SerialProtocol then always run
    /// over that synchronous interface.
    /// </summary>
    public class SharedConnectionProtocol : DeviceConnectionBase
    {
        /// <summary>
        /// Used only as the adapter's timeout. It is kept apart from the connect timeout, which
        /// ConnectWithTimeout receives and which bounds the polling loop.
        /// </summary>
        private readonly int syncTimeout;
        internal readonly IAsyncDeviceProtocol AsyncProtocol;
        /// <summary>
        /// Internal, and may stay null. Dispose releases it only when it is set.
        /// </summary>
        internal ITcpListener TcpListener;
        internal UdpReceiver Handle;
        internal ISyncDeviceProtocol SyncProtocol;
        protected readonly ICurrentTask CurrentTask;
        private DeviceType deviceType;
        /// <summary>
        /// Each entry is disposed in Dispose along with the main protocol. The number of entries is
        /// what AmountOfSharedConnections reports.
        /// </summary>
        internal readonly Dictionary<string, IAsyncDeviceProtocol> SharedConnections = new Dictionary<string, IAsyncDeviceProtocol>();
        
        public SharedConnectionProtocol(
            IDataLink dataLink,
            IAsyncDeviceProtocol asyncProtocol,
            ISyncDeviceProtocol syncProtocol,
            ICurrentTask currentTask,
            int timeout,
            int syncTimeout,
            ILogger logger) :
            base(dataLink, timeout, logger)
        {
            AsyncProtocol = asyncProtocol;
            SyncProtocol = syncProtocol;
            CurrentTask = currentTask;
            this.syncTimeout = syncTimeout;
        }

        /// <summary>
        /// The data link is opened first, and DetectDeviceType then waits for the protocol and
        /// reads the type. If the protocol does not reach Connected or the type differs from the
        /// stored one, the IOException propagates to the caller.
        /// </summary>
        protected override void ConnectWithTimeout(int timeout)
        {
            logger.DebugWithFormat(EncodedStrings.DecodeString(72719), new object[]
            {
                Identifier
            });
            DataLink.Connect();
            DetectDeviceType(timeout);
        }

        /// <summary>
        /// The HMI protocol reports no version; reading it throws, as for FC connections.
        /// </summary>
        public override System.Version ProtocolVersion
        {
            get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// The asynchronous protocol takes precedence. SyncProtocol is consulted only when no
        /// asynchronous protocol was given, as in WrappedProtocol.
        /// </summary>
        public override ProtocolState ProtocolState
        {
            get
            {
                if (AsyncProtocol == null)
                {
                    return SyncProtocol.State;
                }
                return AsyncProtocol.State;
            }
        }

        /// <summary>
        /// True for NXL, NXP and NXS. SerialProtocol uses this to decide whether the drive must be
        /// told about a baud rate change through a SerialChannelObject.
        /// </summary>
        protected bool IsNxSeries
        {
            get
            {
                if (DeviceType != DeviceType.NXL)
                {
                    if (DeviceType != DeviceType.NXP)
                    {
                        return DeviceType == DeviceType.NXS;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Polls in 10 ms steps until Connected or the budget runs out. With timeout 25 the loop
        /// delays at 25, 15 and 5 and then stops at -5, so it waits about 30 ms. With timeout 0 or
        /// less it checks once without waiting.
        /// </summary>
        protected void WaitForConnection(int timeout)
        {
            if (AsyncProtocol != null)
            {
                // A new adapter is built on every call. After a baud rate change, the adapter that
                // replaces SyncProtocol is therefore fresh rather than the one used during
                // detection.
                SyncProtocol = new SyncProtocolAdapter(AsyncProtocol, syncTimeout);
            }
            SyncProtocol.Connect();
            int remaining = timeout;
            while (SyncProtocol.State != GARDEZO.Core.Communication.Media.ProtocolState.Connected && remaining > 0)
            {
                CurrentTask.Delay(10);
                remaining -= 10;
            }
            // The state is checked again after the loop, so the connection is accepted even if it
            // arrived on the last step. Otherwise the caller gets an IOException naming this
            // connection's Identifier.
            if (SyncProtocol.State != GARDEZO.Core.Communication.Media.ProtocolState.Connected)
            {
                throw new IOException(string.Format(EncodedStrings.DecodeString(72764), new object[]
                {
                    Identifier
                }));
            }
        }
        
        /// <summary>
        /// Must follow a successful data link connect, because WaitForConnection throws when the
        /// protocol never connects. The type is read through a DeviceControl built over the current
        /// SyncProtocol.
        /// </summary>
        protected void DetectDeviceType(int timeout)
        {
            WaitForConnection(timeout);
            logger.InfoWithFormat(EncodedStrings.DecodeString(72837), new object[0]);
            DeviceType detectedType = DeviceTypeResolver.ResolveDeviceType(new DeviceControl(SyncProtocol, logger, false));
            logger.InfoWithFormat(EncodedStrings.DecodeString(72876), new object[]
            {
                detectedType
            });
            // While the stored type is Unknown, any detected type is accepted. Once a type is
            // known, reconnecting to a drive of a different type throws, and the earlier type
            // stays stored.
            if (DeviceType != DeviceType.Unknown && detectedType != DeviceType)
            {
                throw new IOException(string.Format(EncodedStrings.DecodeString(72921), new object[]
                {
                    Identifier
                }));
            }
            // Stored only after the consistency check, so a failed detection leaves DeviceType
            // unchanged.
            deviceType = detectedType;
        }

        public override DeviceType DeviceType
        {
            get
            {
                return deviceType;
            }
        }

        /// <summary>
        /// Releases the asynchronous protocol, every shared connection, the listener and the UDP
        /// handle, each only if present, and then calls the base Dispose. SyncProtocol itself is
        /// not disposed here.
        /// </summary>
        public override void Dispose()
        {
            if (AsyncProtocol != null)
            {
                AsyncProtocol.Dispose();
            }
            foreach (KeyValuePair<string, IAsyncDeviceProtocol> keyValuePair in SharedConnections)
            {
                keyValuePair.Value.Dispose();
            }
            if (TcpListener != null)
            {
                TcpListener.Dispose();
            }
            if (Handle != null)
            {
                Handle.Dispose();
            }
            base.Dispose();
        }

        protected override string ProtocolLabel
        {
            get
            {
                return EncodedStrings.DecodeString(71823);
            }
        }

        /// <summary>
        /// Counts entries in SharedConnections only. The main protocol is not included, so a
        /// connection without shared entries reports 0.
        /// </summary>
        public override int AmountOfSharedConnections
        {
            get
            {
                return SharedConnections.Count;
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Talks to a V100 without device detection. The type is fixed, and connection state mirrors
    /// the data link.
    /// </summary>
    public class V100Protocol : DeviceConnectionBase
    {
        private readonly ICurrentTask currentTask;

        public V100Protocol(IDataLink dataLink, ICurrentTask currentTask, int timeout, ILogger logger, IBusDeviceSelector busDeviceSelector = null) : base(dataLink, timeout, logger, busDeviceSelector)
        {
            this.currentTask = currentTask;
        }
        
        public override DeviceType DeviceType
        {
            get
            {
                return DeviceType.V100;
            }
        }

        protected override string ProtocolLabel
        {
            get
            {
                return EncodedStrings.DecodeString(73063);
            }
        }

        protected override void ConnectWithTimeout(int timeout)
        {
            logger.DebugWithFormat(EncodedStrings.DecodeString(72719), new object[]
            {
                Identifier
            });
            DataLink.Connect();
            // Same 10 ms polling as WaitForConnection, but it watches the data link instead of a
            // protocol. With timeout 30 it waits three times, at 30, 20 and 10.
            for (int remaining = timeout; DataLink.State != DataLinkState.Connected && remaining >0; remaining-=10)
            {
                currentTask.Delay(10);
            }
            // Checked once more after the loop, so a link that connected during the last delay is
            // accepted.
            if (DataLink.State != DataLinkState.Connected)
            {
                throw new IOException(string.Format(EncodedStrings.DecodeString(72764), new object[] {
                    Identifier
                }));
            }
        }

        /// <summary>
        /// The HMI protocol reports no version; reading it throws, as for FC connections.
        /// </summary>
        public override System.Version ProtocolVersion
        {
            get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Any data link state other than Connected, including ones in between, is reported as
        /// Disconnected.
        /// </summary>
        public override ProtocolState ProtocolState
        {
            get
            {
                if (DataLink.State != DataLinkState.Connected)
                {
                    return ProtocolState.Disconnected;
                }
                return ProtocolState.Connected;
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Used when the device type is not known. Connecting only opens the link and never waits or
    /// detects.
    /// </summary>
    public class UnknownDeviceProtocol : DeviceConnectionBase
    {
        public UnknownDeviceProtocol(IDataLink dataLink, int timeout, ILogger logger) : base(dataLink, timeout, logger)
        {
        }
        
        public override DeviceType DeviceType
        {
            get
            {
                return DeviceType.Unknown;
            }
        }

        protected override string ProtocolLabel
        {
            get
            {
                return EncodedStrings.DecodeString(73074);
            }
        }

        /// <summary>
        /// Neither logs nor waits nor checks the result. ProtocolState reflects whatever state the
        /// link has when it is read.
        /// </summary>
        protected override void ConnectWithTimeout(int timeout)
        {
            DataLink.Connect();
        }

        /// <summary>
        /// The HMI protocol reports no version; reading it throws, as for FC connections.
        /// </summary>
        public override System.Version ProtocolVersion
        {
            get { throw new System.NotSupportedException(); }
        }

        public override ProtocolState ProtocolState
        {
            get
            {
                if (DataLink.State != DataLinkState.Connected)
                {
                    return ProtocolState.Disconnected;
                }
                return ProtocolState.Connected;
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Serial connection that always opens at InitialBaudRate, detects the device, and then moves
    /// to the configured rate. The drive and the local port must change rate together, or the
    /// protocol cannot reconnect.
    /// </summary>
    public class SerialProtocol : SharedConnectionProtocol, ISerialConnection
    {
        private const int InitialBaudRate = 9600;
        private readonly int targetBaudRate;
        private readonly ISerialDataLink serialDataLink;
        /// <summary>
        /// Saved by ConnectWithTimeout so that ApplyBaudRate can wait for reconnection with the
        /// same budget. It is 0 until the first connect, so an earlier ChangeBaudRate call checks
        /// the state only once.
        /// </summary>
        private int connectTimeout;

        /// <summary>
        /// No synchronous protocol is passed, so WaitForConnection obtains SyncProtocol only
        /// through the adapter over asyncProtocol.
        /// </summary>
        public SerialProtocol(int baudRate, ISerialDataLink serialDataLink, IAsyncDeviceProtocol asyncProtocol, ICurrentTask currentTask, int timeout, int syncTimeout, ILogger logger) : base(serialDataLink, asyncProtocol, null, currentTask, timeout, syncTimeout, logger)
        {
            targetBaudRate = baudRate;
            this.serialDataLink = serialDataLink;
        }

        /// <summary>
        /// A requested rate of 0 is replaced by the detected type's default. For NX series drives a
        /// channel object over SyncProtocol also tells the drive. For other drives only the local
        /// port changes. The return value is the serial data link's result.
        /// </summary>
        public bool ChangeBaudRate(int baudRate)
        {
            return ApplyBaudRate(ResolveBaudRate(baudRate, DeviceType), IsNxSeries ? new SerialChannelObject(SyncProtocol, logger, false) : null);
        }

        /// <summary>
        /// The order matters. The timeout is stored first for later waits, the link is opened at
        /// 9600, the type is detected at that rate, and only then is the target rate applied.
        /// ResolveBaudRate needs DeviceType to resolve a target of 0.
        /// </summary>
        protected override void ConnectWithTimeout(int timeout)
        {
            connectTimeout = timeout;
            logger.InfoWithFormat(EncodedStrings.DecodeString(73087), new object[]
            {
                InitialBaudRate
            });
            serialDataLink.Connect(InitialBaudRate);
            DetectDeviceType(timeout);
            ChangeBaudRate(targetBaudRate);
        }

        /// <summary>
        /// A nonzero request is returned as is, for example 19200 for any device. For 0 the device
        /// type decides: NXS gives 115200, V20 gives 57600, and NXL or Unknown give 9600, which
        /// ApplyBaudRate then treats as no change.
        /// </summary>
        private int ResolveBaudRate(int requestedBaudRate, DeviceType type)
        {
            if (requestedBaudRate != 0)
            {
                return requestedBaudRate;
            }
            switch (type)
            {
                case DeviceType.V100:
                    return 460800;
                case DeviceType.NXP:
                case DeviceType.NXS:
                    return 115200;
                case DeviceType.V20:
                    return 57600;
                default:
                    return 9600;
            }
        }

        private bool ApplyBaudRate(int baudRate, ISerialChannelObject channelObject)
        {
            // Compared with the fixed InitialBaudRate, not with the rate currently in use. A
            // request for 9600 therefore returns true without touching either the drive or the
            // port.
            if (baudRate == InitialBaudRate)
            {
                return true;
            }
            logger.InfoWithFormat(EncodedStrings.DecodeString(73178), new object[]
            {
                InitialBaudRate,
                baudRate
            });
            if (channelObject != null)
            {
                // Starts at Br9600, so a value not listed in the switch, such as 28800, leaves br
                // at Br9600. The serial data link still receives the 28800 requested.
                BaudRate br = BaudRate.Br9600;
                switch (baudRate)
                {
                    case 1200:
                        br = BaudRate.Br1200;
                        break;
                    case 2400:
                        br = BaudRate.Br2400;
                        break;
                    case 4800:
                        br = BaudRate.Br4800;
                        break;
                    case 9600:
                        br = BaudRate.Br9600;
                        break;
                    case 14400:
                        br = BaudRate.Br14400;
                        break;
                    case 19200:
                        br = BaudRate.Br19200;
                        break;
                    case 38400:
                        br = BaudRate.Br38400;
                        break;
                    case 57600:
                        br = BaudRate.Br57600;
                        break;
                    case 115200:
                        br = BaudRate.Br115200;
                        break;
                    case 230400:
                        br = BaudRate.Br230400;
                        break;
                    case 460800:
                        br = BaudRate.Br460800;
                        break;
                }
                logger.DebugWithFormat(EncodedStrings.DecodeString(73249), new object[]
                {
                    baudRate
                });
                // The drive is told first, while both sides still use the old rate. Once the port
                // has changed, the drive could no longer be reached at the old rate. The 100 ms
                // delay comes before the local change.
                channelObject.SetBaudRate(br);
                CurrentTask.Delay(100);
            }
            // The port changes rate and the protocol must reconnect within connectTimeout. If it
            // does not, WaitForConnection throws and the change result is not returned.
            var changed = serialDataLink.ChangeBaudRate(baudRate);
            WaitForConnection(connectTimeout);
            return changed;
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Uses an existing DeviceProtocol as the synchronous protocol, with no data link and no
    /// asynchronous protocol. Connecting therefore runs detection only.
    /// </summary>
    public class WrappedProtocol : SharedConnectionProtocol
    {
        private readonly DeviceProtocol innerProtocol;
        
        /// <summary>
        /// innerProtocol is passed as the synchronous protocol. ProtocolState and detection
        /// therefore use it directly, because AsyncProtocol is null.
        /// </summary>
        public WrappedProtocol(DeviceProtocol innerProtocol, ICurrentTask currentTask, int timeout, int syncTimeout, ILogger logger) : base(null, null, innerProtocol, currentTask, timeout, syncTimeout, logger)
        {
            this.innerProtocol = innerProtocol;
        }

        protected override void ConnectWithTimeout(int timeout)
        {
            logger.DebugWithFormat(EncodedStrings.DecodeString(72719), new object[]
            {
                Identifier
            });
            // No DataLink.Connect here, since the data link given to the base is null.
            // WaitForConnection calls Connect on the inner protocol instead.
            DetectDeviceType(timeout);
        }

        /// <summary>
        /// The inner protocol is disconnected before the base releases its members. The base
        /// Dispose does not release SyncProtocol, so this is the only place the inner protocol is
        /// closed.
        /// </summary>
        public override void Dispose()
        {
            innerProtocol.Disconnect();
            base.Dispose();
        }

        /// <summary>
        /// Combines ProtocolLabel with the inner protocol's Description in place of the base
        /// identifier. Log and error messages raised during connect therefore name the wrapped
        /// connection.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return string.Format(EncodedStrings.DecodeString(71855), new object[]
                {
                    ProtocolLabel,
                    innerProtocol.Description
                });
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Several instances may share one data link. A static table counts instances per link, and the
    /// base connection is released only when the last of them is disposed.
    /// </summary>
    public class RefCountedProtocol : FcDeviceConnection
    {
        private readonly IDataLink dataLink;
        /// <summary>
        /// Static, so counts are shared across all instances in the process, keyed by the data link
        /// object.
        /// </summary>
        private static readonly IDictionary<IDataLink, uint> referenceCounts = new Dictionary<IDataLink, uint>();
        
        public RefCountedProtocol(IDataLink dataLink, IFcProtocol fcProtocol, ICurrentTask currentTask, int timeout, IBusDeviceSelector busDeviceSelector, ILogger logger) : base(dataLink, fcProtocol, currentTask, timeout, logger, busDeviceSelector)
        {
            this.dataLink = dataLink;
            // The first instance for a link adds an entry of 0, which the next line raises to 1.
            // Later instances only increment.
            if (!referenceCounts.ContainsKey(this.dataLink))
            {
                referenceCounts.Add(this.dataLink, 0u);
            }
            referenceCounts[this.dataLink] += 1u;
        }
        
        protected override string ProtocolLabel
        {
            get
            {
                return EncodedStrings.DecodeString(73362);
            }
        }

        /// <summary>
        /// With two instances on one link the count goes 1 then 2. The first Dispose lowers it to 1
        /// and releases nothing. The second lowers it to 0, removes the entry and calls the base
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
            referenceCounts[dataLink] -= 1u;
            if (referenceCounts[dataLink] == 0u)
            {
                referenceCounts.Remove(dataLink);
                base.Dispose();
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Same connect and state logic as V100Protocol, but the reported type is fixed to NXP.
    /// </summary>
    public class NxpProtocol : DeviceConnectionBase
    {
        private readonly ICurrentTask currentTask;

        public NxpProtocol(IDataLink dataLink, ICurrentTask currentTask, int timeout, ILogger logger, IBusDeviceSelector busDeviceSelector = null) : base(dataLink, timeout, logger, busDeviceSelector)
        {
            this.currentTask = currentTask;
        }
        
        public override DeviceType DeviceType
        {
            get
            {
                return DeviceType.NXP;
            }
        }

        protected override string ProtocolLabel
        {
            get
            {
                return EncodedStrings.DecodeString(71844);
            }
        }

        protected override void ConnectWithTimeout(int timeout)
        {
            logger.DebugWithFormat(EncodedStrings.DecodeString(72719), new object[]
            {
                Identifier
            });
            DataLink.Connect();
            // Polls the data link every 10 ms until it connects or the timeout is used up, then
            // checks once more and throws an IOException on failure.
            for (int remaining = timeout; DataLink.State != DataLinkState.Connected && remaining >0; remaining-=10)
            {
                currentTask.Delay(10);
            }
            if (DataLink.State != DataLinkState.Connected)
            {
                throw new IOException(string.Format(EncodedStrings.DecodeString(72764), new object[] {
                    Identifier
                }));
            }
        }

        /// <summary>
        /// The HMI protocol reports no version; reading it throws, as for FC connections.
        /// </summary>
        public override System.Version ProtocolVersion
        {
            get { throw new System.NotSupportedException(); }
        }

        public override ProtocolState ProtocolState
        {
            get
            {
                if (DataLink.State != DataLinkState.Connected)
                {
                    return ProtocolState.Disconnected;
                }
                return ProtocolState.Connected;
            }
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Passes only an asynchronous protocol. The synchronous one used for detection is always the
    /// adapter built in WaitForConnection.
    /// </summary>
    public class AsyncConnectionProtocol : SharedConnectionProtocol
    {
        public AsyncConnectionProtocol(IDataLink dataLink, IAsyncDeviceProtocol asyncProtocol, ICurrentTask currentTask, int timeout, int syncTimeout, ILogger logger) : base(dataLink, asyncProtocol, null, currentTask, timeout, syncTimeout, logger)
        {
        }
    }
}

namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Communication.Media;
    using GARDEZO.Core.Transport.HMI;
    using GARDEZO.Core.Platform.Sockets;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Transport.HMI.Object;
    using System.Collections.Generic;
    using GARDEZO.Core.Transport.FC.Protocol;
    using System.IO;
    using GARDEZO.Core.Common.Info;
    using System.Collections;

    /// <summary>
    /// Holds settings read by other components: the language number and four logging switches, each
    /// a plain field behind a property.
    /// </summary>
    public class UserInfo : IUserInfoProvider, ILanguageNumberProvider
    {
        private short languageNumber;
        private bool cacheDebugLoggingEnabled;
        private bool dataLinkDebugLoggingEnabled;
        private bool protocolDebugLoggingEnabled;
        private bool useDefaultLogger;

        /// <summary>
        /// Protocol logging and default logger use are set to false explicitly. The cache and data
        /// link switches keep the bool default of false.
        /// </summary>
        public UserInfo()
        {
            ProtocolDebugLoggingEnabled = false;
            UseDefaultLogger = false;
        }

        /// <summary>
        /// The getter is private, so callers set the value here but read it through
        /// GetSystemLanguage.
        /// </summary>
        public short LanguageNumber
        {
            private get
            {
                return languageNumber;
            }
            set
            {
                languageNumber = value;
            }
        }

        public short GetSystemLanguage()
        {
            return LanguageNumber;
        }

        public bool CacheDebugLoggingEnabled
        {
            get
            {
                return cacheDebugLoggingEnabled;
            }
            set
            {
                cacheDebugLoggingEnabled = value;
            }
        }

        public bool DataLinkDebugLoggingEnabled
        {
            get
            {
                return dataLinkDebugLoggingEnabled;
            }
            set
            {
                dataLinkDebugLoggingEnabled = value;
            }
        }

        public bool ProtocolDebugLoggingEnabled
        {
            get
            {
                return protocolDebugLoggingEnabled;
            }
            set
            {
                protocolDebugLoggingEnabled = value;
            }
        }

        public bool UseDefaultLogger
        {
            get
            {
                return useDefaultLogger;
            }
            set
            {
                useDefaultLogger = value;
            }
        }

        /// <summary>
        /// Decoded again on every read. No value is stored in this class.
        /// </summary>
        public string PermanentCachePath
        {
            get
            {
                return EncodedStrings.DecodeString(73381);
            }
        }
    }
}
