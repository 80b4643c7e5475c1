/*
 * Holds one loader and firmware pair for a single boot version, read from an archive. The
 * constructor copies both entries' Content into byte arrays, so later reads do not touch the
 * archive. FlashTarget picks the pair whose BootVersion matches the boot version the device
 * reports.
 */
namespace App
{
    public class FirmwareEntry : global::GARDEZO.Core.Drive.Firmware.IFirmware
    {
        private readonly short bootVersion;
        private readonly string loaderName;
        private byte[] loader;
        private readonly string firmwareName;
        private byte[] firmware;


        /// <summary>
        /// Reads Content from both entries at once, so neither entry may be null. The same entry
        /// objects can be passed again to register the pair under another boot version.
        /// </summary>
        public FirmwareEntry(short bootVersion, string loaderName, global::GARDEZO.Core.Platform.IO.Compression.IArchiveEntry loaderEntry, string firmwareName, global::GARDEZO.Core.Platform.IO.Compression.IArchiveEntry firmwareEntry)
        {
            this.bootVersion = bootVersion;
            this.loaderName = loaderName;
            Loader = loaderEntry.Content;
            this.firmwareName = firmwareName;
            Firmware = firmwareEntry.Content;
        }

        public short BootVersion
        {
            get
            {
                return bootVersion;
            }
        }

        public string LoaderName
        {
            get
            {
                return loaderName;
            }
        }

        public byte[] Loader
        {
            get
            {
                return loader;
            }
            // The setter is internal, so only code in this assembly can replace the loader bytes
            // after construction.
            internal set
            {
                loader = value;
            }
        }

        public string FirmwareName
        {
            get
            {
                return firmwareName;
            }
        }

        public byte[] Firmware
        {
            get
            {
                return firmware;
            }
            internal set
            {
                firmware = value;
            }
        }
    }
}
