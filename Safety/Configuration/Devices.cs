/*
 * Wraps a device discovery result as a data link description and turns firmware version data into
 * major and minor numbers plus display text. DriveDescriptor fixes its link type once, when it is
 * constructed, from the result's media type. Its other properties read the discovery result on
 * every access. VseVersionInfo copies both version numbers when it is built and formats them on
 * demand.
 */
using System;

using GARDEZO.Core.Device.Identification;
using DriveBase = App.SafetyConfig.IDataLink;
using DataLinkKind = App.SafetyConfig.DataLinkKind;
using VersionInfoBase = App.Configuration.VseVersionBase;

namespace Safety.Configuration
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }

    public class DriveDescriptor : DriveBase
    {
        /// <summary>
        /// Backs every property except DataLinkType, so those values follow whatever the result
        /// reports at the moment of reading.
        /// </summary>
        private readonly IDiscoveryResult _discoveryResult;

        private DataLinkKind _type;

        public DriveDescriptor(IDiscoveryResult discoveryResult)
        {
            _discoveryResult = discoveryResult;

            // The link type is computed only here, so a later change to the result's media type is
            // not reflected in DataLinkType.
            DataLinkType = HackToConvertTypes(_discoveryResult.MediaType);
        }

        // These are all types that we recognize as valid drives/interfaces.
        // Anything else returns the Unknown type code.
        private DataLinkKind HackToConvertTypes(GARDEZO.Core.Device.Identification.MediaType discoveryMediaType)
        {
            switch (discoveryMediaType)
            {
                case GARDEZO.Core.Device.Identification.MediaType.DISK:
                    return DataLinkKind.DISK;

                case GARDEZO.Core.Device.Identification.MediaType.COM:
                    return DataLinkKind.COM;

                case GARDEZO.Core.Device.Identification.MediaType.USB:
                    return DataLinkKind.USB;

                default:
                    return DataLinkKind.Unknown;
            }
        }

        public string DriveName
        {
            get
            {
                return _discoveryResult.Name;
            }
        }

        /// <summary>
        /// Passes the connection string through unchanged, with no parsing or validation.
        /// </summary>
        public string IporComPort
        {
            get
            {
                return _discoveryResult.ConnectionString;
            }
        }

        public DataLinkKind DataLinkType
        {
            get
            {
                return _type;
            }
            private set
            {
                _type = value;
            }
        }

        public string DataLinkIdentifier
        {
            get
            {
                return _discoveryResult.DataLinkIdentification;
            }
        }

        public bool InUSe
        {
            get
            {
                return _discoveryResult.MediaInUse;
            }
        }
    }

    ///Version info on VSE
    public class VseVersionInfo : VersionInfoBase
    {
        /// <summary>
        /// Reads the firmware version only once, so later changes to the source object are not
        /// reflected.
        /// </summary>
        internal VseVersionInfo(GARDEZO.Core.Safety.IVersionInfo versionInfo)
        {
            VseSwMajor = versionInfo.VseFwVersion.Major;
            VseSwMinor = versionInfo.VseFwVersion.Minor;
        }

        ///<summary>Device firmware version: Minor/build version</summary>
        public int VseSwMinor { get; private set; }

        ///<summary> Device firmware version: Major/release version</summary>
        public int VseSwMajor { get; private set; }

        ///<summary> Device firmware version: MajorVersion.MinorVersion</summary>
        public string VersionText
        {
            get
            {
                // The minor number is zero-padded to at least three digits: major 2 and minor 5
                // give "2.005". A minor of 1234 gives "2.1234".
                return string.Format("{0}.{1:000}", VseSwMajor, VseSwMinor);
            }
        }

        /// <summary>The version text under the name the handlers read it by.</summary>
        public string DisplayVersion
        {
            // Rebuilds the same string as VersionText on each read.
            get { return VersionText; }
        }
    }
}
