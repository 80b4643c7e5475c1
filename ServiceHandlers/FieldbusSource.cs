using System.Collections.Generic;
using App.Configuration;
using App.SafetyConfig;

namespace ServiceHandlers
{
    /// <summary>
    /// The links drives can be reached on, and the drives found on them.
    /// </summary>
    public class FieldbusSource
    {
        private readonly IDeviceProvider _provider;

        public FieldbusSource(IDeviceProvider provider)
        {
            _provider = provider;
        }

        public IList<IDataLink> ScanDevices(IList<DataLinkKind> kinds, int timeout)
        {
            return _provider.GetDeviceEntries(kinds, timeout);
        }

        public IList<DataLinkKind> GetFieldbusPlugins()
        {
            return _provider.GetDataLinkKinds();
        }
    }
}
