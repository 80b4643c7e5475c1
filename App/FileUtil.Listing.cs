using System.IO;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Provides static methods to get files and folders from storage directories
    /// </summary>
    public static partial class FileUtil
    {
        /// <summary>
        /// Gets the file list.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="pattern">The pattern inserted into the search format.</param>
        /// <param name="searchOption">The search option.</param>
        /// <returns></returns>
        public static List<FileInfo> GetFiles(string directory, string pattern, SearchOption searchOption)
        {
            // The directory is not checked here. A missing directory makes GetFiles throw
            // DirectoryNotFoundException.
            var d = new DirectoryInfo(directory);
            // The caller's pattern is placed into a fixed format string before the search, so the
            // final filter is more than the pattern alone.
            return new List<FileInfo>(d.GetFiles(string.Format(EncodedStrings.DecodeString(76175), pattern), searchOption));
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <returns></returns>
        public static List<DirectoryInfo> GetSubDirectories(string directory)
        {
            // Lists only the immediate subfolders, not deeper ones.
            string[] folders = Directory.GetDirectories(directory);
            var returnValues = new List<DirectoryInfo>();
            foreach (string f in folders)
            {
                returnValues.Add(new DirectoryInfo(f));
            }
            return returnValues;
        }
    }
}
