using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace App
{
    /// <summary>
    /// Static cache of the serial ports and their registry descriptions. It is rebuilt whenever the
    /// list from SerialPort.GetPortNames stops matching the cache.
    /// </summary>
    internal static class PortRegistry //Com Port Scan Class
    {
        //PRIVATE FIELDS & PRIVATE PROPERTIES
        #region PRIVATE FIELDS & PRIVATE PROPERTIES

        //COM Ports
        private static List<PortEntry> ports = new List<PortEntry>();   
        /// <summary>
        /// Reset to false by ResetPorts, so a change in the ports forces a new registry scan.
        /// </summary>
        private static bool descriptionsScanned = false;

        //Constructor - Initializes the port list
        static PortRegistry() { ResetPorts(); }

        #endregion PRIVATE FIELDS & PRIVATE PROPERTIES

        //==========================================================================================================================
        
        //PRIVATE PROPERTIES  
        #region PRIVATE PROPERTIES

        //Returns the ports, reinitializing them if the COM ports changed
        private static List<PortEntry> Ports { get { if (PortsChanged()) { ResetPorts(); } return ports; } } //PROPERTY

        #endregion PRIVATE PROPERTIES
        
        //PRIVATE METHODS
        #region PRIVATE METHODS

        /// <summary>
        /// Check to see if any of the COM ports changed after initialization
        /// </summary>
        /// <returns>True if the ports changed</returns>
        private static bool PortsChanged()
        {
            // A count mismatch catches added or removed ports. The name check below catches a port
            // swapped for another at the same count.
            if (SerialPort.GetPortNames().Length != ports.Count) return true;
            List<string> currentNames = new List<string>(SerialPort.GetPortNames());
            // Duplicate names reported by the system could hide a change, because only containment
            // is tested.
            foreach (PortEntry entry in ports) if (!currentNames.Contains(entry.PortName)) return true;

            return false;
        }
        
        //set com ports to initial state
        private static void ResetPorts()
        {
            descriptionsScanned = false;
            ports = new List<PortEntry>();

            //Get COM Name List
            string[] portNames = SerialPort.GetPortNames();
            foreach (string portName in portNames)
            {
                // The description starts out as the port name, so a port with no registry entry
                // still gets a readable label.
                ports.Add(new PortEntry(portName, portName));
            }
        }
   
        //scan the registry for the port descriptions
        private static void ScanRegistry()
        {
            // Any registry failure, such as a missing key or denied access, is swallowed and the
            // ports keep their current descriptions.
            try
            {
                //COMPORT REGISTRY LOCATION
                Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(EncodedStrings.DecodeString(79939)); //enumerate the keys
                //Get the DEVICE DESCRIPTION & COMPORT INFO
                ScanRegistryKey(baseKey, string.Empty);
            }
            catch (System.Exception) { }

            // Set even after a failure, so a failed scan is not retried until the ports change.
            descriptionsScanned = true;
        }
        
        //find all registry entries and set the matching descriptions
        private static void ScanRegistryKey(Microsoft.Win32.RegistryKey parentKey, string subKeyName)
        {
            // An empty subKeyName means the caller passed the base key itself, so no key is
            // opened.
            Microsoft.Win32.RegistryKey key = null;
            //Open the sub key, or use the base key
            if (!subKeyName.Equals(string.Empty))
                try
                {
                    key = parentKey.OpenSubKey(subKeyName);
                }
                catch (System.Exception) { return; }
            else
                key = parentKey;//base key

            //Get the DEVICE DESCRIPTION & COMPORT INFO
            string[] valueNames = key.GetValueNames();
            // The port value sits on a child key while the description is read from its parent, so
            // both keys are needed for a match.
            foreach (string valueName in valueNames)
                if (valueName.Equals(EncodedStrings.DecodeString(79998)))
                    if (parentKey != null)
                        if (parentKey.GetValue(EncodedStrings.DecodeString(80015)) != null)
                            SetDescription(new StringBuilder(key.GetValue(EncodedStrings.DecodeString(79998)).ToString()).ToString(), new StringBuilder(parentKey.GetValue(EncodedStrings.DecodeString(80015)).ToString()).ToString());
            //Recurse into the sub keys
            if (key.SubKeyCount > 0)
                foreach (string childName in key.GetSubKeyNames())
                {
                    // Recursion is depth-first over the whole subtree. The break stops the walk
                    // early once every port has a description.
                    ScanRegistryKey(key, childName);
                    if (AllDescriptionsEdited()) break;
                }
        }

        //set the description 
        private static void SetDescription(string portName, string description)
        {
            // Reading Ports can rebuild the list if the hardware changed during the scan, and that
            // drops any descriptions set before the rebuild.
            foreach (PortEntry entry in Ports)
            {
                if (entry.PortName.Equals(portName))
                {
                    // Appends rather than replaces, so a port found under several keys collects
                    // several descriptions.
                    entry.Description = description;

                    string upperDescription = description.ToUpper();
                    // A device is excluded only when its upper-cased description contains all four
                    // markers, in any order.
                    if (upperDescription.Contains(EncodedStrings.DecodeString(80040)))
                        if (upperDescription.Contains(EncodedStrings.DecodeString(80045)))
                            if (upperDescription.Contains(EncodedStrings.DecodeString(80054)))
                                if (upperDescription.Contains(EncodedStrings.DecodeString(80067)))
                                    entry.DontIncludeOnScan = true;

                    // Only the first entry with that name is updated.
                    return;
                }
            }
        }

        //all descriptions found, nothing more to scan so we are done
        private static bool AllDescriptionsEdited()
        {
            // An empty port list returns true, which ends the registry walk after the first child
            // key.
            foreach (PortEntry entry in Ports) if (!entry.IsDescriptionEdited) return false;

            return true;
        }
        //Get all of the port names
        private static string[] GetPortNames()
        {
            List<string> names = new List<string>();
            // Returns the cached names without starting a registry scan, so it never adds
            // descriptions.
            foreach (PortEntry entry in Ports) names.Add(entry.PortName);
            return names.ToArray();
        }
        //Get all of the port descriptions
        private static string[] GetPortDescriptions()
        {
            //See if we need to Initialize, means the COM ports changed
            if (PortsChanged()) ResetPorts();
            //See if devices hardware info collected in Get Description
            if (!descriptionsScanned) ScanRegistry();
            //Add the Description info to the list of possibles
            List<string> descriptions = new List<string>();
            // Ports that were not found in the registry show their bare port name.
            foreach (PortEntry entry in Ports) descriptions.Add(entry.Description);

            return descriptions.ToArray();
        }

        #endregion PRIVATE METHODS
        
        //PUBLIC STATIC METHODS
        #region PUBLIC STATIC METHODS

        /// <summary>
        /// Search for a COM port based on the description string
        /// </summary>
        /// <param name="description">Description</param>
        /// <returns>Port name, or empty if not found</returns>
        public static string FindPortName(string description)
        {
            //Search
            foreach (PortEntry entry in Ports)
                if (entry.Description.Equals(description))
                    return entry.PortName;

            // An empty result also occurs when the registry has not been scanned yet, since this
            // method never starts a scan.
            return string.Empty;
        }

        /// <summary>
        /// Search for the description string based on the COM Port
        /// </summary>
        /// <param name="portName">Port</param>
        /// <param name="includeInList">False when the device is not to be included on a scan</param>
        /// <returns>Description, or empty if not found</returns>
        public static string GetDescription(string portName, out bool includeInList)
        {
            // Assigned first so that the out value stays true when the port is not found.
            includeInList = true;

            //See if devices hardware info collected in Get Description
            if (!descriptionsScanned) ScanRegistry();
            //Search
            foreach (PortEntry entry in Ports)
                if (entry.PortName.Equals(portName))
                {
                    // The flag comes from the last scan, and a scan that failed leaves it as the
                    // default.
                    includeInList = !entry.DontIncludeOnScan;
                    return entry.Description;
                }

            return string.Empty;
        }

        #endregion PUBLIC STATIC METHODS
        
        //PUBLIC PROPERTIES 
        #region PUBLIC PROPERTIES

        /// <summary>
        /// All the port names
        /// </summary>
        public static string[] PortNames { get { return GetPortNames(); } }
        /// <summary>
        /// Scans and returns all the available serial ports along with helpful description
        /// </summary>
        public static string[] PortDescriptions { get { return GetPortDescriptions(); } }

        #endregion PUBLIC PROPERTIES
    }
}
