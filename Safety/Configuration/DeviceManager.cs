/*
 * Connects to drives over TCP or CAN and discovers drives on selected media. It wraps a connected
 * drive in a DriveSafetyController only when the drive reports safety support with version info.
 * The three OpenDevice overloads share one pattern: connect through API1.DeviceConnector, pass the
 * drive to CreateDeviceHandle, then report the outcome through the out status. That status starts
 * as Connected, becomes SafetyNotSupported when no handle is made, and becomes ConnectionFailed
 * when connecting throws. CreateDeviceHandle disposes any drive it rejects, while ReleaseDevice
 * and Dispose later dispose accepted drives and the connector. Failures are logged through the
 * base class's context rather than rethrown, except unknown media kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDEZO.API;
using GARDEZO.API.Common;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Device;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Transport.HMI.CAN;
using GARDEZO.Core.Common.Logger;

namespace Safety.Configuration
{
    using ILogWriter = NativeBridge.ILogger;
    using DriveInfoStore = App.SafetyConfig.DeviceInfoSet;
    using ConnectionStatus = App.Configuration.ResultCode;
    using VersionInfoBase = App.Configuration.VseVersionBase;
    // The drive entries the handlers list; 002 has a DiscoveredDevice of its own.
    using DiscoveredDevice = App.SafetyConfig.IDataLink;

    public partial class DeviceManager : ApiClientBase, IDeviceProvider, IDisposable
    {
        /// <summary>
        /// Passed unchanged into every DriveSafetyController this manager creates, together with
        /// containerTrace and the base context.
        /// </summary>
        private readonly DriveInfoStore driveInfoStore;
        private readonly ContainerTrace containerTrace;

        public DeviceManager
        (
            ILoggerFactory loggerFactory,
            DriveInfoStore infoStore,
            ContainerTrace trace,
            ILogWriter logWriter
            ) : base(loggerFactory,
            logWriter)
        {
            driveInfoStore = infoStore;
            containerTrace = trace;
        }

        public virtual DeviceHandle OpenDevice
            (
            string ipAddress,
            int port,
            out ConnectionStatus status
            )
        {
            // Stays Connected only when a handle comes back; each failing path below overwrites it
            // before returning.
            status = ConnectionStatus.Connected;
            try
            {
                // All three overloads pass the same ProtocolSettings values.
                IDrive drive = API1.DeviceConnector.ConnectToDevice(ipAddress,
                    TransportLayer.HmiOverTcp, port, protocolSettings:
                    new ProtocolSettings(30000, 8000, 200, 5, 1, 10, 512, 512, 32, 50));
                DeviceHandle handle =
                    CreateDeviceHandle(drive);
                // A null handle means the drive connected but failed the safety check in
                // CreateDeviceHandle, which has already disposed it.
                if (handle == null)
                {
                    status = ConnectionStatus.SafetyNotSupported;
                }

                return handle;
            }
            catch (Exception e)
            {
                // Any exception from connecting or building the handle ends here. The caller gets
                // null with ConnectionFailed, and the exception appears only in the log.
                status = ConnectionStatus.ConnectionFailed;
                context.ErrorFormat
                    ("Exception occured while Creating Connection {0}", e);
            }
            return null;
        }

        /// <summary>
        /// Connects by an address string alone, with the other connection arguments fixed as
        /// written. Status handling matches the IP-and-port overload.
        /// </summary>
        public virtual DeviceHandle OpenDevice
            (
            string address,
            out ConnectionStatus status
            )
        {
            status = ConnectionStatus.Connected;
            try
            {
                IDrive drive =
                    API1.DeviceConnector.ConnectToDevice(address,
                        TransportLayer.HmiOverTcp,
                         0, 0, 0,
                         true,
      new ProtocolSettings(30000, 8000, 200, 5, 1, 10, 512, 512, 32, 50));
                DeviceHandle handle =
                    CreateDeviceHandle(drive);
                if (handle == null)
                {
                    status = ConnectionStatus.SafetyNotSupported;
                }
                return handle;
            }
            catch (Exception e)
            {
                status = ConnectionStatus.ConnectionFailed;
                context.ErrorFormat
                    ("Exception occured while Creating Connection {0}", e);
            }
            return null;
        }

        public virtual DeviceHandle OpenDevice
            (
            int nodeAddress,
            int port, 
            out ConnectionStatus status
            )
        {
            status = ConnectionStatus.Connected;
            IList<ICanAdapter> adapters = new List<ICanAdapter>();
            // Only the first listed CAN adapter is used. With no adapters, the method returns null
            // with ConnectionFailed, without trying a connection or logging.
            adapters = API1.DeviceConnector.GetAvailableCanAdapters();
            if (adapters.Count == 0)
            {
                status = ConnectionStatus.ConnectionFailed;
                return null;
            }

            ICanAdapter adapter = adapters[0];
            try
            {
                IDrive drive = API1.DeviceConnector.ConnectToDevice
                    (
                    adapter,
                    nodeAddress,
                    port,
                    new ProtocolSettings(30000, 8000, 200, 5, 1, 10, 512, 512, 32, 50)
                    );
                DeviceHandle handle =
                    CreateDeviceHandle(drive);
                if (handle == null)
                {
                    status = ConnectionStatus.SafetyNotSupported;
                }
                return handle;
            }
            catch (Exception e)
            {
                status = ConnectionStatus.ConnectionFailed;
                context.ErrorFormat
                    ("Exception occured while Creating Connection {0}", e);
            }
            return null;
        }

        public virtual IList<DiscoveredDevice> DiscoverDevices
            (IList<MediaKind> medias, int timeout)
        {
            // Media kinds are mapped outside the try, so an unknown kind throws
            // ArgumentOutOfRangeException to the caller instead of being logged.
            IList<MediaType> mediaTypes = ToMediaTypes(medias);
            // An empty mapped list, from an empty input or one holding only Simulation, is logged
            // and returns null without scanning.
            if (mediaTypes.Count > 0)
                try
                {
                    IList<IDiscoveryResult> results =
                        API1.DeviceConnector.Discover(timeout,
                            mediaTypes.ToArray());
                    // Only Drive results become DriveDescriptor entries, so the list can be empty
                    // even when the scan found devices.
                    IList<DiscoveredDevice> devices = ToDiscoveredDevices
                        (results);
                    return devices;
                }
                catch (Exception e)
                {
                    context.ErrorFormat("Exception occured when scanning devices! {0}", e);
                    return null;
                }
            else
            {
                context.ErrorFormat("No medias defined!");
                return null;
            }
        }

        /// <summary>
        /// Handles that are not a DriveSafetyController, null included, are ignored. Otherwise the
        /// wrapped drive is disposed through the connector.
        /// </summary>
        public virtual void ReleaseDevice(DeviceHandle handle)
        {
            DriveSafetyController controller =
                handle as
                    DriveSafetyController;
            if (controller != null)
            {
                API1.DeviceConnector.DisposeDevice(controller.Drive);
            }
        }
        #region IDeviceProvider Members

        /// <summary>
        /// Returns a new list on each call, filled by the overridable AddDefaultMedia: Ethernet,
        /// Can and Usb by default, without Simulation.
        /// </summary>
        public IList<MediaKind> GetSupportedMedia()
        {
            List<MediaKind> medias =
                new List<MediaKind>();
            AddDefaultMedia(ref medias);
            return medias;
        }

        public void Dispose()
        {
            // Disposes the shared connector that every OpenDevice, DiscoverDevices and
            // ReleaseDevice call goes through.
            API1.DeviceConnector.Dispose();
        }

        #endregion

        /// <summary>
        /// Returns a controller only when TryGetSafetyVersion succeeds. Otherwise it disposes the
        /// drive here, so a rejected connection is not left open.
        /// </summary>
        private DeviceHandle CreateDeviceHandle(IDrive drive)
        {
            VersionInfoBase versionInfo;
            if (TryGetSafetyVersion(drive, out versionInfo))
            {
                string orderNumber;
                // CIPSafety devices read their order number from OrdNumber, and every other device
                // type uses VendorOrdnumber.
                if (drive.Connection.DeviceType == DeviceType.CIPSafety) {
                    orderNumber =
                    drive.DeviceInfo.GetInfo(DeviceInfoType.OrdNumber);
                }
                else {
                  orderNumber = 
                    drive.DeviceInfo.GetInfo(DeviceInfoType.VendorOrdnumber);
                }
                return new DriveSafetyController(drive,
                    driveInfoStore, containerTrace, orderNumber,
                    versionInfo, context);
            }
            API1.DeviceConnector.DisposeDevice(drive);
            return null;
        }

        /// <summary>
        /// Succeeds only when GetSafetyInfo is Ok with the VSE flag set and GetVersionInfo is also
        /// Ok; the version is then wrapped in a VseVersionInfo. Any other outcome, including a
        /// logged exception, leaves versionInfo null and returns false.
        /// </summary>
        private bool TryGetSafetyVersion(IDrive drive, 
            out VersionInfoBase versionInfo)
        {
            versionInfo = null;
            try
            {
                IServiceReturn<ISafetyInfo> safetyInfo = drive.Safety.GetSafetyInfo();
                if (safetyInfo.Ok)
                {
                    if (safetyInfo.Value.VSE)
                    {
                        IServiceReturn<IVersionInfo> version =
                            drive.Safety.GetVersionInfo();
                        if (version.Ok)
                        {
                            versionInfo = new VseVersionInfo(version.Value);
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                context.ErrorFormat
                    ("Failed to CheckSafetySupport from Device {0}", e);
            }
            return false;
        }

        private IList<DiscoveredDevice> ToDiscoveredDevices
            (IList<IDiscoveryResult> results)
        {
            // A null scan result gives null rather than an empty list.
            if (results != null)
            {
                List<DiscoveredDevice> devices =
                    new List<DiscoveredDevice>();
                foreach (IDiscoveryResult result in results)
                {
                    if (result.DeviceType == DeviceType.Drive)
                    {
                        devices.Add(new DriveDescriptor(result));
                    }
                }
                return devices;
            }
            return null;
        }

        private IList<MediaType> ToMediaTypes
            (IList<MediaKind> medias)
        {
            List<MediaType> mediaTypes = new List<MediaType>();
            foreach (MediaKind media in medias)
            {
                MediaKind kind = media;
                // Simulation adds nothing, so it never reaches the scan. Values outside the four
                // listed kinds throw.
                switch (kind)
                {
                    case MediaKind.Ethernet:
                        mediaTypes.Add(MediaType.Ethernet);
                        break;

                    case MediaKind.Can:
                        mediaTypes.Add(MediaType.CAN);
                        break;

                    case MediaKind.Usb:
                        mediaTypes.Add(MediaType.Usb);
                        break;

                    case MediaKind.Simulation:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return mediaTypes;
        }

        /// <summary>
        /// Appends the defaults to the caller's list instead of replacing it. Overriding types can
        /// change which media GetSupportedMedia reports.
        /// </summary>
        protected virtual void AddDefaultMedia(ref List<MediaKind> medias)
        {
            List<MediaKind> target = medias;
            List<MediaKind> defaults =
                new List<MediaKind>();
            defaults.Add(MediaKind.Ethernet);
            defaults.Add(MediaKind.Can);
            defaults.Add(MediaKind.Usb);
            target.AddRange(defaults);
        }
    }
}
