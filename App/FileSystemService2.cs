/*
 * Performs file and directory operations through an IFileSystemObject, moving file contents in
 * 240-byte chunks addressed by byte offset and logging through the logger. Each transfer opens a
 * handle, loops over write or read calls while advancing the offset, reports the running byte
 * count to an optional callback, and closes the handle. Folder deletion walks the listing from
 * GetDirList, recursing into subdirectories and deleting files before removing each directory
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class FileSystemService2 : IFileSystemService
    {
        /// <summary>
        /// Bytes per read or write call; GetFile also treats a read shorter than this as the end of
        /// the file.
        /// </summary>
        private const int ChunkSize = 240;

        private readonly IFileSystemObject _fileSystemObject;

        private readonly ILogger _logger;

        public FileSystemService2(IFileSystemObject fileSystemObject, ILogger logger)
        {
            _fileSystemObject = fileSystemObject;
            _logger = logger;
        }

        public bool DeleteFile(string path)
        {
            Log("Deleting " + path + "...");
            // Only paths containing "/" have the device result checked; a bare name is attempted
            // and reported as deleted whatever the outcome. DeleteDirectoryContents always passes
            // "/"-joined paths, so it gets the checked branch.
            if (path.Contains("/"))
            {
                if (_fileSystemObject.DeleteFile(path, out var deleteErrorCode))
                {
                    return true;
                }
            }
            else
            {
                byte opErrorCode;
                _fileSystemObject.DeleteFile(path, out opErrorCode);
                return true;
            }
            Log("Failed to delete " + path + "...");
            return false;
        }

        public bool DeleteFolder(string path)
        {
            Log("Deleting folder " + path + "...");
            return DeleteDirectoryContents(path, false);
        }

        public bool MakeDirectory(string path)
        {
            Log("Making directory " + path + "...");
            byte opErrorCode;
            return _fileSystemObject.Mkdir(path, out opErrorCode);
        }

        public bool RemoveDirectory(string path)
        {
            Log("Removing Directory " + path + "...");
            byte opErrorCode;
            return _fileSystemObject.Rmdir(path, out opErrorCode);
        }

        public bool SendFile(string path, byte[] file, StatusUpdated status = null)
        {
            byte ohandle = 0;
            byte opErrorCode = 0;
            var num = 0;
            var repeatRetryFlag = false;
            if (_fileSystemObject.OpenFile(FileOpenMode.Write, path, out ohandle, out opErrorCode))
            {
                while (num < file.Length)
                {
                    var num2 = 0;
                    // For a 500-byte file the chunks are 240, 240 and 20 bytes, written at offsets
                    // 0, 240 and 480.
                    if (file.Length - num > ChunkSize)
                    {
                        num2 = ChunkSize;
                    }
                    else
                    {
                        num2 = file.Length - num;
                    }
                    var array = new byte[num2];
                    Buffer.BlockCopy(file, num, array, 0, num2);
                    if (!_fileSystemObject.WriteFile(ohandle, (ushort) num2, (uint) num,
                        array, out opErrorCode))
                    {
                        // Error code 22 gets one retry of the same chunk, since num has not
                        // advanced; a second failure closes the handle and returns false.
                        if (opErrorCode == 22 && !repeatRetryFlag)
                        {
                            repeatRetryFlag = true;
                            continue;
                        }
                        _fileSystemObject.CloseFile(ohandle, out opErrorCode);
                        return false;
                    }
                    // Resetting here gives every chunk its own single retry.
                    repeatRetryFlag = false;
                    num += num2;
                    if (status != null)
                    {
                        // The callback receives the total bytes written so far, not the chunk
                        // size.
                        status((uint)num);
                    }
                }
                return _fileSystemObject.CloseFile(ohandle, out opErrorCode);
            }
            return false;
        }

        public bool GetFile(string path, out byte[] file, StatusUpdated status = null)
        {
            byte ohandle = 0;
            byte opErrorCode = 0;
            uint num = 0U;
            file = (new byte[0]);
            if (_fileSystemObject.OpenFile(FileOpenMode.Read, path, out ohandle, out opErrorCode))
            {
                byte[] array;
                do
                {
                    if (!_fileSystemObject.ReadFile(ohandle, ChunkSize, num, out array, out opErrorCode))
                    {
                        // Code 5 ends reading, keeps what was collected and still closes the
                        // handle; any other failure returns false at once.
                        if (opErrorCode == 5)
                        {
                            break;
                        }
                        return false;
                    }
                    // The result is regrown for each chunk by copying the old contents followed by
                    // the new bytes.
                    var array2 = new byte[array.Length + file.Length];
                    Buffer.BlockCopy(file, 0, array2, 0, file.Length);
                    Buffer.BlockCopy(array, 0, array2, file.Length, array.Length);
                    num += (uint) array.Length;
                    file = array2;
                    if (status != null)
                    {
                        status(num);
                    }
                } while (array.Length == ChunkSize);
                return _fileSystemObject.CloseFile(ohandle, out opErrorCode);
            }
            return false;
        }

        public bool GetDirList(string dirPath, out IList<IDirectoryEntry> list)
        {
            Log("GetDirList :: dirPath :: " + dirPath + "...");
            list = new List<IDirectoryEntry>();
            // Entries are requested by index 0, 1, 2 and so on until DirList returns false. The
            // method returns true even when the first call fails, leaving an empty list.
            for (ushort num = 0; _fileSystemObject.DirList(num, dirPath, out var dirEntryName, out var opErrorCode); num += 1)
            {
                Log("GetDirList :: dirEntryName :: " + dirEntryName);
                var directoryEntry = new DirectoryEntry(dirEntryName);
                // Skips any name starting with "..", which also covers names starting with "...".
                if (!directoryEntry.Name.StartsWith("...") && !directoryEntry.Name.StartsWith(".."))
                {
                    list.Add(new DirectoryEntry(dirEntryName));
                }
            }
            return true;
        }

        /// <summary>
        /// Entries are handled in listing order, and the first failed delete stops the walk,
        /// leaving the remaining entries in place. With filesOnly true, only files are deleted, and
        /// subdirectories and the directory itself are kept.
        /// </summary>
        private bool DeleteDirectoryContents(string path, bool filesOnly)
        {
            IList<IDirectoryEntry> list = null;
            var flag = GetDirList(path, out list);
            for (var i = 0; i < list.Count; i++)
            {
                if ((list[i].Attribute & DirectoryEntryAttribute.Directory) == DirectoryEntryAttribute.Directory)
                {
                    // Replacing backslashes keeps the combined path in "/" form on platforms where
                    // Path.Combine inserts "\".
                    if (!filesOnly && !DeleteDirectoryContents(Path.Combine(path, list[i].Name).Replace("\\", "/"), false))
                    {
                        return false;
                    }
                }
                else if (!DeleteFile(Path.Combine(path, list[i].Name).Replace("\\", "/")))
                {
                    return false;
                }
            }
            if (!filesOnly)
            {
                return RemoveDirectory(path);
            }
            return true;
        }

        private void Log(string message)
        {
           _logger.Debug(message);
        }
    }
}
