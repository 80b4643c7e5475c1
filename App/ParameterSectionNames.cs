/*
 * Constants naming five sections, each a distinct string, so every user shares one spelling.
 */
namespace App
{
    internal static class ParameterSectionNames
    {
        public const string ApplicationSection = "Application";
        public const string FirmwareSection = "FirmwareVariables";
        public const string OptSection = "OptParameters";
        public const string ParametersSection = "Parameters";
        public const string SysSection = "SysParameters";
    }
}
