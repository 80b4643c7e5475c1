/*
 * Holds one container file path as a mutable string, which is null until assigned.
 */
namespace App.SafetyConfig
{
    public class ContainerFile
    {
        string _containerFilePath;

        public ContainerFile()
        {
        }

        public string ContainerFilePath
        {
            get { return _containerFilePath; }
            set { _containerFilePath = value; }
        }
    }
}
