using System;
using System.IO;

namespace App.Background
{
    public interface IFileStreamProvider
    {
        Stream OpenStream(String path, FileMode mode, FileAccess access);
        Stream OpenStream(String path, FileMode mode);
    }
}
