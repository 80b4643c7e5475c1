/*
 * Exposes file and directory actions by forwarding each call unchanged to the wrapped
 * IFileSystemService, held by MappableBase as OriginalObject, and returns its bool result and out
 * values as they come.
 */
using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Common.FileSystem;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Can be used to perform simple actions with the filesystem of the DU. These functions are not very far optimized in
    /// terms of time consumption.
    /// </summary>
    public class FileSystemService : MappableBase<IFileSystemService>
    {
        public FileSystemService(IFileSystemService original) : base(original)
        {
        }

        public bool DeleteFile(string path)
        {
            return OriginalObject.DeleteFile(path);
        }

        public bool DeleteFolder(string path)
        {
            return OriginalObject.DeleteFolder(path);
        }

        public bool MakeDirectory(string path)
        {
            return OriginalObject.MakeDirectory(path);
        }

        public bool RemoveDirectory(string path)
        {
            return OriginalObject.RemoveDirectory(path);
        }

        public bool SendFile(string path, byte[] file, StatusUpdated status = null)
        {
            // status defaults to null and is passed on as given, null included.
            return OriginalObject.SendFile(path, file, status);
        }

        public bool GetFile(string path, out byte[] file, StatusUpdated status = null)
        {
            // file is assigned by the wrapped call, so what it holds after a false result depends
            // on that service.
            return OriginalObject.GetFile(path, out file, status);
        }

        public bool GetDirList(string dirPath, out IList<IDirectoryEntry> list)
        {
            // list is filled by the wrapped call; this method neither creates nor checks it.
            return OriginalObject.GetDirList(dirPath, out list);
        }
    }
}
