using System;
using System.Collections.Generic;
using App;
using GARDEZO.API.Common;
using GARDEZO.Core.Common.Communication;
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Transport.HMI.CAN;

namespace GARDEZO.API
{
    /// <summary>
    /// Connector for device communication
    /// </summary>
    public abstract class DeviceConnector<TDevice>
    {
        #region Fields

        /// <summary>
        /// Holds the same factory as deviceDiscoveryService; Init replaces both together.
        /// </summary>
        private IDriveFactory device = null;

        private IDeviceFinder deviceDiscoveryService = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Every connector starts with a NullLogger factory, so it works before any explicit Init.
        /// </summary>
        internal DeviceConnector()
        {
            this.Init();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Inits the object
        /// </summary>
        /// <param name="loggerFactory">The loggerfactory that should be used</param>
        /// <param name="userInfoProvider">The provider of user information to identify user location</param>
        /// <param name="platform">The platform that should be used</param>
        [Obsolete("This method is obsolete. Use API1.Init() instead.")]
        public void Init(ILoggerFactory loggerFactory = null, IUserInfoProvider userInfoProvider = null, IPlatform platform = null)
        {
            // Picks the logger: a console logger when the user info provider asks for the default
            // logger, else the given factory, else a NullLogger.
            ILoggerFactory f = null;

            // Calling Init again disposes the previous factory, so devices connected through it
            // should be treated as gone.
            if (this.device != null)
            {
                this.device.Dispose();
            }

            // UseDefaultLogger wins over an explicitly passed loggerFactory.
            if (userInfoProvider != null && userInfoProvider.UseDefaultLogger)
            {
                f = new ConsoleLogger(false);
            }
            else
            {
                if (loggerFactory != null)
                {
                    f = loggerFactory;
                }
                else
                {
                    f = new NullLogger();
                }
            }

            // A missing user info provider is replaced by a new default one; the platform may stay
            // null.
            var factory = new DriveFactory(f, userInfoProvider ?? new Common.UserInfoProvider(), platform, null);
            // Discovery and connection go through the same factory object.
            this.deviceDiscoveryService = factory;
            this.device = factory;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Connect to device FC
        /// </summary>
        /// <param name="datalink">Initialized communication interface</param>
        /// <param name="layer">Transport layer to be used</param>
        /// <param name="protocolSettings">Optional system protocol settings</param>
        /// <param name="deviceId">CAN device id, if being used</param>
        /// <returns></returns>
        public TDevice ConnectToDevice(IDataLink datalink, TransportLayer layer = TransportLayer.HmiOverTcp, IProtocolSettings protocolSettings = null, uint deviceId = 0)
        {
            // Maps the public transport enum onto the core connection kind; only serial, TCP and
            // UDP layers listed here are accepted for a data link.
            ConnectionKind transportLayer;
            switch (layer)
            {
                case TransportLayer.FcOverSerial:
                    transportLayer = ConnectionKind.FcOverSerial;
                    break;
                case TransportLayer.HmiOverTcp:
                    transportLayer = ConnectionKind.HmiOverTcp;
                    break;
                case TransportLayer.HmiOverUdp:
                    transportLayer = ConnectionKind.HmiOverUdp;
                    break;
                case TransportLayer.HmiOverSerial:
                    transportLayer = ConnectionKind.HmiOverSerial;
                    break;
                case TransportLayer.SLoadOverSerial:
                    transportLayer = ConnectionKind.SLoadOverSerial;
                    break;
                case TransportLayer.MbootOverSerial:
                    transportLayer = ConnectionKind.MbootOverSerial;
                    break;
                // Any other layer, including the TCP and server kinds used by other overloads,
                // throws ArgumentOutOfRangeException here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(layer), layer, null);
            }
            return this.CreateDevice(this.device.ConnectToDevice(datalink, transportLayer, protocolSettings, deviceId));
        }

        /// <summary>
        /// Connect to device FC/HMI
        /// </summary>
        /// <param name="ipAddress">IP adress of device</param>
        /// <param name="layer">Transport layer to be used</param>
        /// <param name="portIn">Incoming Port</param>
        /// <param name="portOut">Outgoing Port</param>
        /// <param name="baudRate">Baudrate</param>
        /// <param name="ping">Ping device first before connecting - this is useful to exclude timeouts when including the device can be confirmed</param>
        /// <param name="protocolSettings">Optional system protocol settings</param>
        public TDevice ConnectToDevice(string ipAddress, TransportLayer layer = TransportLayer.HmiOverTcp, int portIn = 0 , int portOut = 0 , int baudRate = 0, bool ping = true, IProtocolSettings protocolSettings = null)
        {
            // Only network layers are allowed here; ping, ports and baud rate go through unchanged
            // and the CAN id is always 0.
            switch (layer)
            {
                case TransportLayer.HmiServerTcp:
                    return this.CreateDevice(this.device.ConnectToDevice(ipAddress, ConnectionKind.HmiServerTcp, portIn, portOut, baudRate, null, ping, protocolSettings, 0));
                case TransportLayer.HmiOverTcp:
                    return this.CreateDevice(this.device.ConnectToDevice(ipAddress, ConnectionKind.HmiOverTcp, portIn, portOut, baudRate, null, ping, protocolSettings, 0));
                case TransportLayer.FcOverTcp:
                    return this.CreateDevice(this.device.ConnectToDevice(ipAddress, ConnectionKind.FcOverTcp, portIn, portOut, baudRate, null, ping, protocolSettings, 0));
                case TransportLayer.DdcpOverTcp:
                    return this.CreateDevice(this.device.ConnectToDevice(ipAddress, ConnectionKind.DdcpOverTcp, portIn, portOut, baudRate, null, ping, protocolSettings, 0));
                case TransportLayer.HmiOverUdp:
                    return this.CreateDevice(this.device.ConnectToDevice(ipAddress, ConnectionKind.HmiOverUdp, portIn, portOut, baudRate, null, ping, protocolSettings, 0));
                // Unsupported layers throw KeyNotFoundException, not ArgumentOutOfRangeException
                // as in the data link overload.
                default:
                    throw new KeyNotFoundException(Resources.StringResources.InvalidInputParameter);
            }
        }

        /// <summary>
        /// Connect to device FC
        /// </summary>
        /// <param name="serialPort">Serial Port</param>
        /// <param name="baudRate">Baud Rate</param>
        /// <param name="layer">Transport layer to be used</param>
        /// <param name="protocolSettings">Optional system protocol settings</param>
        /// <param name="deviceId">CAN device id, if being used</param>
        public TDevice ConnectToDevice(string serialPort, int baudRate, TransportLayer layer = TransportLayer.HmiOverSerial, IProtocolSettings protocolSettings = null, uint deviceId = 0)
        {
            // Only FcOverSerial passes deviceId on; every other serial layer always sends 0.
            switch (layer)
            {
                case TransportLayer.FcOverSerial:
                    return this.CreateDevice(this.device.ConnectToDevice(serialPort, baudRate, ConnectionKind.FcOverSerial, protocolSettings, deviceId));
                case TransportLayer.HmiOverSerial:
                    return this.CreateDevice(this.device.ConnectToDevice(serialPort, baudRate, ConnectionKind.HmiOverSerial, protocolSettings, 0));
                case TransportLayer.SLoadOverSerial:
                    return this.CreateDevice(this.device.ConnectToDevice(serialPort, baudRate, ConnectionKind.SLoadOverSerial, protocolSettings, 0));
                case TransportLayer.MbootOverSerial:
                    return this.CreateDevice(this.device.ConnectToDevice(serialPort, baudRate, ConnectionKind.MbootOverSerial, protocolSettings, 0));
                case TransportLayer.HmiServerSerial:
                    return this.CreateDevice(this.device.ConnectToDevice(serialPort, baudRate, ConnectionKind.HmiServerSerial, protocolSettings, 0));
                default:
                    throw new KeyNotFoundException(Resources.StringResources.InvalidInputParameter);
            }
        }

        /// <summary>
        /// Connect to device by CAN bus
        /// </summary>
        /// <param name="adapter">CAN bus Adapter</param>
        /// <param name="deviceCanId">CAN device id</param>
        /// <param name="baudRate">Baudrate</param>
        /// <param name="protocolSettings">Optional system protocol settings</param>
        public TDevice ConnectToDevice(ICanAdapter adapter, int deviceCanId, int baudRate = 0, IProtocolSettings protocolSettings = null)
        {
            return this.CreateDevice(this.device.ConnectToDevice(adapter, deviceCanId, baudRate, protocolSettings));
        }

        /// <summary>
        /// Gets a list of the currently available CAN adapters
        /// </summary>
        public IList<ICanAdapter> GetAvailableCanAdapters()
        {
            return this.device.GetCanAdapters();
        }

        /// <summary>
        /// Disposes connection to device
        /// </summary>
        /// <param name="device">The device that should be disposed</param>
        public void DisposeDevice(TDevice device)
        {
            // Releasing goes through the current factory; a device from a factory replaced by Init
            // is handed to the new one.
            this.ReleaseDevice(this.device, device);
        }

        /// <summary>
        /// Discover devices of a specific type
        /// </summary>
        /// <param name="timeout">The timeout</param>
        /// <param name="medias">The media that should be used to discover devices</param>
        public IList<IDiscoveryResult> Discover(int timeout = 0, params MediaType[] medias)
        {
            // Timeout 0 is passed on unchanged; its meaning is left to the finder.
            return this.deviceDiscoveryService.FindDevices(timeout, medias);
        }

        /// <summary>
        /// Discover devices of a specific type
        /// </summary>
        /// <param name="medias">The media that should be used to discover devices</param>
        public IList<IDiscoveryResult> Discover(params MediaType[] medias)
        {
            // Calls the other overload with timeout 0; a call with no media passes an empty array.
            return this.Discover(0, medias);
        }

        /// <summary>
        /// Disposes each dataLink
        /// </summary>
        public void Dispose()
        {
            // Disposes the factory but keeps the reference, so later calls reach a disposed
            // factory until Init runs again.
            this.device.Dispose();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Turns a core drive into what the caller receives; API0 wraps it, API1 returns it as is.
        /// </summary>
        protected abstract TDevice CreateDevice(IDrive device);
        protected abstract void ReleaseDevice(IDriveFactory device, TDevice apiDevice);

        #endregion
    }
}
