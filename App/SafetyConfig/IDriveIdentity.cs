/*
 * Settable identity strings of a drive (product code, hardware, software and build versions) plus
 * an integer slot index, all read and written independently.
 */
namespace App.SafetyConfig
{
    public interface IDriveIdentity
    {
        string ProductCode
        {
            get;
            set;
        }

        string HardwareVersion
        {
            get;
            set;
        }

        string SoftwareVersion
        {
            get;
            set;
        }

        string BuildNumber
        {
            get;
            set;
        }

        int SlotIndex
        {
            get;
            set;
        }
    }
}
