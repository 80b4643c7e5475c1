using System.IO;

namespace App.Background
{
    public interface IResourceProvider
    {
        /// <summary>
        /// Returns null when the resource is not there.
        /// </summary>
        Stream OpenReadStream(string path);
    }
}
