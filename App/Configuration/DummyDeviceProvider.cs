using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace App.Configuration
{
    using App.SafetyConfig;
    using NativeBridge;

    /// <summary>
    /// Device provider that simulates devices for testing
    /// </summary>
    public class DummyDeviceProvider : IDeviceProvider, IDisposable
    {
        private readonly DeviceInfoSet _identityProvider;
        private readonly IPortProvider _portProvider;
        private readonly ILogger _versionProvider;

        private readonly List<ContainerTransferService> _dummyDevices;

        private Random _rand = new Random();

        /// <summary>
        /// Constructor of the Dummy Device Provider
        /// </summary>
        /// <param name="identityProvider">drive identity provider</param>
        /// <param name="portProvider">port provider</param>
        /// <param name="versionProvider">version provider</param>
        public DummyDeviceProvider(DeviceInfoSet identityProvider, IPortProvider portProvider, ILogger versionProvider)
        {
            _identityProvider = identityProvider;
            _portProvider = portProvider;
            _versionProvider = versionProvider;

            _dummyDevices = new List<ContainerTransferService>();

            CreateDummyDevices();
        }

        private void CreateDummyDevices()
        {
            // Random.Next treats the upper bound as exclusive, except that equal bounds return
            // that bound, so this always yields exactly 4 serial devices, on COM1 to COM4.
            int numberOfRs232Devices = _rand.Next(4, 4);

            List<DataLinkKind> serialLinks = new List<DataLinkKind>();
            serialLinks.Add(DataLinkKind.Serial);
            IList<ContainerTransferService> serialDevices = itemsForDataLink(numberOfRs232Devices, serialLinks);

            // The upper bound is exclusive, so this gives between 1 and 9 USB devices.
            int numberOfUsbDevices = _rand.Next(1, 10);

            List<DataLinkKind> usbLinks = new List<DataLinkKind>();
            usbLinks.Add(DataLinkKind.Usb);
            IList<ContainerTransferService> usbDevices = itemsForDataLink(numberOfUsbDevices, usbLinks);

            // Numbered-link devices likewise number 1 to 9, so they get port strings "1" to "9".
            int numberOfIporDevices = _rand.Next(1, 10);

            List<DataLinkKind> iporLinks = new List<DataLinkKind>();
            iporLinks.Add(DataLinkKind.Ipor);
            IList<ContainerTransferService> iporDevices = itemsForDataLink(numberOfIporDevices, iporLinks);

            // Order matters: GetDeviceEntries treats the device at index 0, the first serial one,
            // as never in use.
            _dummyDevices.AddRange(serialDevices);
            _dummyDevices.AddRange(usbDevices);
            _dummyDevices.AddRange(iporDevices);

            // COM20 and COM21 lie outside COM1 to COM4, which itemsForDataLink gives the serial
            // devices, so FindDeviceByPort reaches these two by name.
            _dummyDevices.Add(new ContainerTransferService(
                  "VseVersionHigher"
                , "COM20"
                , DataLinkKind.Serial
                , _identityProvider
                , _versionProvider
                , VseVersionComparison.Higher));

            _dummyDevices.Add(new ContainerTransferService(
                  "VseVersionLess"
                   , "COM21"
                   , DataLinkKind.Serial
                   , _identityProvider
                   , _versionProvider
                   , VseVersionComparison.Lower));
        }

        #region IDeviceProvider Members

        /// <summary>
        /// This method gives a handle to an available device on the Com Port. 
        /// It uses port name as identifier.
        /// </summary>
        /// <param name="comPortName">comPortIdentifier</param>
        /// <param name="baudrate">baudrate</param>
        /// <param name="errorCode">Error code</param>
        /// <returns>Valid Device handle else null</returns>
        public IDevice FindDeviceByPort(string comPortName, int baudrate, out ResultCode errorCode)
        {
            errorCode = ResultCode.NoError;

            // The first device on a matching link and port wins; ports are unique within each link
            // kind, so at most one can match.
            foreach (ContainerTransferService device in _dummyDevices)
            {
                if (device.Datalink != DataLinkKind.Serial)
                {
                    continue;
                }
                // Port names are compared by exact, case-sensitive string equality, so "com1" does
                // not match "COM1".
                if (comPortName == device.Port)
                {
                    return device;
                }
            }

            // A port that is not found returns null and still leaves errorCode as NoError.
            return null;
        }

        /// <summary>
        /// This method gives a handle to an available device on a USB drive. 
        /// It uses the drive name as identifier.
        /// </summary>
        /// <param name="usbDriveName">usb drive name</param>
        /// <param name="errorCode">Error code</param>
        /// <returns>Valid Device handle else null</returns>
        public IDevice FindDeviceByPort(string usbDriveName, out ResultCode errorCode)
        {
            errorCode = ResultCode.NoError;

            foreach (ContainerTransferService device in _dummyDevices)
            {
                if (device.Datalink != DataLinkKind.Usb)
                {
                    continue;
                }
                if (usbDriveName == device.Port)
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// This method gives a handle to an available iPOR device. 
        /// It uses the port number as identifier.
        /// </summary>
        /// <param name="iporComPortNumber">port of iPOR device</param>
        /// <param name="baudrate">baudrate</param>
        /// <param name="errorCode">Error code</param>
        /// <returns>Valid Device handle else null</returns>
        public IDevice FindDeviceByPort(int iporComPortNumber, int baudrate, out ResultCode errorCode)
        {
            errorCode = ResultCode.NoError;

            foreach (ContainerTransferService device in _dummyDevices)
            {
                if (device.Datalink != DataLinkKind.Ipor)
                {
                    continue;
                }
                // Int32.Parse succeeds here only because numbered-link ports are always the digit
                // strings made by itemsForDataLink.
                if (iporComPortNumber == Int32.Parse(device.Port))
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// This method releases a device; only dummy devices may be released here. 
        /// </summary>
        /// <param name="device">dummy device to release</param>
        public void ReleaseDevice(IDevice device)
        {
            // Releasing null, or any dummy device, does nothing; only a foreign IDevice type
            // causes a throw.
            if (device != null)
            {
                ContainerTransferService myDevice = device as ContainerTransferService;
                if (null == myDevice)
                {
                    throw new InvalidOperationException("Disposing any other than DummyDevices using Dummy implementation is illegal");
                }
            }
        }

        /// <summary>
        /// Gets all known data link kinds - no matter if devices are available on them or not.
        /// </summary>
        /// <returns>list of data link kinds</returns>
        public IList<DataLinkKind> GetDataLinkKinds()
        {
            List<DataLinkKind> deviceList = new List<DataLinkKind>();

            deviceList.Add(DataLinkKind.Serial);
            deviceList.Add(DataLinkKind.Usb);
            deviceList.Add(DataLinkKind.Ipor);

            return deviceList;
        }

        /// <summary>
        /// This method checks the various ports and returns relevant info of all devices on each port
        /// </summary>
        /// <returns>this is a list of device entries</returns>
        public IList<IDataLink> GetDeviceEntries(IList<DataLinkKind> deviceTypes, int baudrate)
        {
            // The delay is up to baudrate minus one milliseconds; a baudrate of 0 gives no delay,
            // and a negative one makes Random.Next throw.
            System.Threading.Thread.Sleep(_rand.Next(0, baudrate));

            List<IDataLink> deviceInfoList = new List<IDataLink>();

            int i = 0;

            foreach (ContainerTransferService device in _dummyDevices)
            {
                // i counts every device, filtered or not, so it stays equal to the device's index
                // in _dummyDevices.
                if (!deviceTypes.Contains(device.Datalink))
                {
                    i++;
                    continue;
                }

                // Only USB entries get an identifier, a fresh random hardware address on every
                // call; the others get null.
                string serialNumber = null;

                if (device.Datalink == DataLinkKind.Usb)
                {
                    serialNumber = GenerateMac();
                }

                // The first device and the two version test devices are always reported as free;
                // the others are in use with a 4 in 10 chance on each call.
                if ((0 == i) || device.DeviceName.Contains(@"VseVersion"))
                {
                    deviceInfoList.Add(new DummyDeviceEntry(device.DeviceName, device.Port, device.Datalink, serialNumber, false));
                }
                else
                {
                    deviceInfoList.Add(new DummyDeviceEntry(device.DeviceName, device.Port, device.Datalink, serialNumber, (_rand.Next(0, 10) >= 6)));
                }
                i++;
            }

            return deviceInfoList;

        }

        private string GenerateMac()
        {
            // A new Random per call is seeded from the clock, so calls in quick succession can
            // return the same address.
            var r = new Random();
            var mac = new byte[6];
            r.NextBytes(mac);

            // Six bytes give a value such as "0A:1B:2C:3D:4E:5F"; TrimEnd removes the trailing
            // separator.
            return string.Concat(mac.Select(a => string.Format("{0}:", a.ToString("X2"))).ToArray()).TrimEnd(':');
        }

        #endregion

        /// <summary>
        /// Releases resources; nothing to release for dummy devices.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Every device gets a name from its index, DummyDevice0 upward, so names repeat across the
        /// serial, USB and numbered-link groups.
        /// </summary>
        private IList<ContainerTransferService> itemsForDataLink(int maxDevicesNumber, IList<DataLinkKind> availableDataLinks)
        {
            IList<ContainerTransferService> devices = new List<ContainerTransferService>();

            for (int i = 0; i < maxDevicesNumber; i++)
            {
                DataLinkKind linkType;

                // maybe non-mixed devices
                if (availableDataLinks.Count >= 2)
                {
                    linkType = availableDataLinks[_rand.Next(0, availableDataLinks.Count)];
                }
                else
                {
                    linkType = availableDataLinks[0];
                }

                String portString = String.Empty;

                if (linkType == DataLinkKind.Serial)
                {
                    portString = String.Format(System.Globalization.CultureInfo.InvariantCulture, "COM{0}", i + 1);
                }
                else if (linkType == DataLinkKind.Usb)
                {
                    portString = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", 200 - i, 30 - i, 50 - i, 255 - i);
                }
                else if (linkType == DataLinkKind.Ipor)
                {
                    portString = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", i + 1);
                }

                // These devices carry no version comparison; only the two devices on COM20 and
                // COM21 set one.
                devices.Add(new ContainerTransferService(@"DummyDevice" + i, portString, linkType, _identityProvider, _versionProvider, VseVersionComparison.Unspecified));
            }

            return devices;
        }

    }
}
