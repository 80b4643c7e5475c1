namespace GARDEZO.Core.Drive.Model
{
    /// <summary>
    /// The binary parameter file: a zip archive holding a .dpd entry.
    /// </summary>
    public static class ParameterFileBinary
    {
        public const string BINARYFILE_EXTENTION = ".zip";
    }
}
