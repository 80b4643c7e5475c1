namespace GARDEZO.Controller.Main.CasperX.Menu
{
    /// <summary>
    /// Table names of the menu files.
    /// </summary>
    public static class CasperXMenu
    {
        /// <summary>
        /// The datalogger's metadata file.
        /// </summary>
        public static class LoggerMetaData
        {
            public const string Node = "Node";
        }
    }
}
