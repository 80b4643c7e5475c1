using System.Collections.Generic;
using App.Configuration;
using App.SafetyConfig;

namespace Safety.Configuration
{
    /// <summary>
    /// The real drives as the program's device provider (App.Configuration.IDeviceProvider): each
    /// member is DeviceManager's own work under the name ContainerSource and FieldbusSource use.
    /// </summary>
    public partial class DeviceManager
    {
        /// <summary>A drive at an address and port, over TCP.</summary>
        IDevice App.Configuration.IDeviceProvider.FindDeviceByPort(string ipAddress, int port, out ResultCode errorCode)
        {
            return OpenDevice(ipAddress, port, out errorCode);
        }

        /// <summary>A drive at an address, on the library's default ports.</summary>
        IDevice App.Configuration.IDeviceProvider.FindDeviceByPort(string address, out ResultCode errorCode)
        {
            return OpenDevice(address, out errorCode);
        }

        /// <summary>A drive with a CAN node address, on the first CAN adapter.</summary>
        IDevice App.Configuration.IDeviceProvider.FindDeviceByPort(int nodeAddress, int port, out ResultCode errorCode)
        {
            return OpenDevice(nodeAddress, port, out errorCode);
        }

        void App.Configuration.IDeviceProvider.ReleaseDevice(IDevice device)
        {
            ReleaseDevice(device as DeviceHandle);
        }

        /// <summary>
        /// The media drives are discovered on, as the handlers' link kinds: Ethernet, CAN
        /// (Profibus, shown as "CAN") and USB (Serial, shown as "serial").
        /// </summary>
        IList<DataLinkKind> App.Configuration.IDeviceProvider.GetDataLinkKinds()
        {
            var kinds = new List<DataLinkKind>();
            foreach (MediaKind media in GetSupportedMedia())
            {
                switch (media)
                {
                    case MediaKind.Ethernet: kinds.Add(DataLinkKind.Ethernet); break;
                    case MediaKind.Can: kinds.Add(DataLinkKind.Profibus); break;
                    case MediaKind.Usb: kinds.Add(DataLinkKind.Serial); break;
                }
            }
            return kinds;
        }

        /// <summary>Null when discovery fails or no kind names a medium.</summary>
        IList<IDataLink> App.Configuration.IDeviceProvider.GetDeviceEntries(IList<DataLinkKind> deviceTypes, int timeout)
        {
            var medias = new List<MediaKind>();
            foreach (DataLinkKind kind in deviceTypes)
            {
                switch (kind)
                {
                    case DataLinkKind.Ethernet: medias.Add(MediaKind.Ethernet); break;
                    case DataLinkKind.Profibus: medias.Add(MediaKind.Can); break;
                    case DataLinkKind.Serial: medias.Add(MediaKind.Usb); break;
                }
            }
            return DiscoverDevices(medias, timeout);
        }
    }
}
