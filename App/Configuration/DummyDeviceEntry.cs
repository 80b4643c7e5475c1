
namespace App.Configuration
{
    using App.SafetyConfig;

    /// <summary>
    /// Dummy device entry returned by GetDeviceEntries.
    /// </summary>
    internal class DummyDeviceEntry : IDataLink
    {
        private string _name;

        /// <summary>
        /// This is filled with the device's port for every link kind, not only the numbered one.
        /// </summary>
        private string _comport;

        private DataLinkKind _deviceType;

        /// <summary>
        /// This holds the random hardware address for USB devices and is null for the others.
        /// </summary>
        private string _deviceIdentifier;

        private bool _inUSe;

        /// <summary>
        /// Constructor for DummyDeviceEntry
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="comport">comport</param>
        /// <param name="deviceType">deviceType</param>
        /// <param name="deviceIdentifier">deviceIdentifier</param>
        /// <param name="inUSe">inUse</param>
        public DummyDeviceEntry(string name, string comport, DataLinkKind deviceType, string deviceIdentifier, bool inUSe = false)
        {
            DriveName = name;
            IporComPort = comport;
            DataLinkType = deviceType;
            // All values are fixed at construction because the setters are private, so an entry is
            // a snapshot taken at one listing call.
            InUSe = inUSe;
            DataLinkIdentifier = deviceIdentifier;
        }

        /// <summary>
        /// Drive Name
        /// </summary>
        public string DriveName { get { return _name; } private set { _name = value; } }

        /// <summary>
        /// ComPortName
        /// </summary>
        public string IporComPort { get { return _comport; } private set { _comport = value; } }

        /// <summary>
        /// DataLinkType
        /// </summary>
        public DataLinkKind DataLinkType { get { return _deviceType; } private set { _deviceType = value; } }

        /// <summary>
        /// DataLinkIdentifier
        /// </summary>
        public string DataLinkIdentifier { get { return _deviceIdentifier; } private set { _deviceIdentifier = value; } }

        /// <summary>
        /// If the device is in use
        /// </summary>
        public bool InUSe { get { return _inUSe; } private set { _inUSe = value; } }
    }
}
