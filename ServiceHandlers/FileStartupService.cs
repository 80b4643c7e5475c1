namespace ServiceHandlers
{
    /// <summary>
    /// The project file the program was started with: the first argument of its command line.
    /// </summary>
    public class FileStartupService
    {
        public FileStartupService(string[] commandLineArgs)
        {
            if (commandLineArgs != null && commandLineArgs.Length > 0)
            {
                ContainerFilePath = commandLineArgs[0];
            }
        }

        public string ContainerFilePath { get; private set; }
    }
}
