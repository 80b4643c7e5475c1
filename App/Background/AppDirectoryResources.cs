using System;
using System.IO;

namespace App.Background
{
    /// <summary>
    /// Opens the files shipped beside the program, e.g. "/AppCode/langs/en.json".
    /// </summary>
    public class AppDirectoryResources : IResourceProvider
    {
        public Stream OpenReadStream(string path)
        {
            var fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
            return File.Exists(fullPath) ? File.OpenRead(fullPath) : null;
        }
    }
}
