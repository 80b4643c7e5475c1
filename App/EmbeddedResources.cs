/*
 * Names embedded database resources as constants and opens them as streams from the assembly that
 * defines DataModelService.
 */
namespace App
{
    using System.IO;
    using System.Reflection;

    public class EmbeddedResources
    {
        public const string LanguagesDatabase = "GARDEZO.Device.NXBase.Drive.Data.languages.vdb";
        public const string OptionDatabase = "GARDEZO.Device.NXBase.Drive.Data.option.vdb";
        public const string SystemMenuDatabase = "GARDEZO.Device.NXBase.Drive.Data.systemmenu.vdb";
        public const string FirmwareDatabase = "GARDEZO.Device.NXBase.Drive.Data.fwp.vdb";
        public const string TalsatorInfoFile = "vcninfo.ini";

        public static Stream GetResourceStream(string resourceName)
        {
            // Names must be full manifest names like the constants above; an unknown name yields
            // null rather than an exception.
            return typeof(DataModelService).Assembly.GetManifestResourceStream(resourceName);
        }
    }
}
