namespace ServiceHandlers
{
    /// <summary>
    /// The directory project files are saved to unless the user picks another.
    /// </summary>
    public class SaveDirectoryStore
    {
        public SaveDirectoryStore(string directoryPath)
        {
            DirectoryPath = directoryPath;
        }

        public string DirectoryPath { get; private set; }
    }
}
