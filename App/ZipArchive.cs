/*
 * Holds ZIP archive entries in memory, keyed by their path lowercased with the invariant culture,
 * so every lookup, replacement and removal ignores case while each entry object keeps its own
 * path. The factory fills it when reading a ZIP and, when writing, walks GetEntryList and fetches
 * each entry with GetEntry. The archive comment is carried along in both directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.IO.Compression;

namespace App
{
    public class ZipArchive : IArchive
    {
        private readonly ILogger logger;

        private string archiveComment;
        /// <summary>
        /// Keys are lowercased paths; values keep their original PathInArchive, which is what gets
        /// written back out.
        /// </summary>
        private readonly Dictionary<string, IArchiveEntry> entries = new Dictionary<string, IArchiveEntry>();

        public ZipArchive(ILogger logger, IList<IArchiveEntry> entryList = null, string comment = null)
        {
            this.logger = logger;

            if (entryList != null)
            {
                foreach (var entry in entryList)
                {
                    // Dictionary.Add throws ArgumentException when two listed entries differ only
                    // in case, for example "A.txt" and "a.txt", since both map to the key "a.txt".
                    this.entries.Add(entry.PathInArchive.ToLower(CultureInfo.InvariantCulture), entry);
                }
            }

            this.ArchiveComment = comment;
        }

        public string ArchiveComment
        {
            get { return this.archiveComment; }
            // Only this assembly can change the comment, which the factory copies from an opened
            // file.
            internal set { this.archiveComment = value; }
        }

        public IArchiveEntry GetEntry(string pathInArchive)
        {
            if (string.IsNullOrEmpty(pathInArchive))
            {
                throw new ArgumentException("Archive entry path can't null or empty.");
            }

            if (!this.entries.Keys.Contains(pathInArchive.ToLower(CultureInfo.InvariantCulture)))
            {
                return null;
            }

            return this.entries[pathInArchive.ToLower(CultureInfo.InvariantCulture)];
        }

        public IList<string> GetEntryList()
        {
            // Returns the lowercased keys, not the entries' own paths; these still work with
            // GetEntry because it lowercases again.
            return this.entries.Keys.ToArray();
        }

        public bool AddEntry(IArchiveEntry file)
        {
            // Unusable entries are rejected with false rather than an exception.
            if (file == null || string.IsNullOrEmpty(file.PathInArchive) || file.Content == null)
            {
                return false;
            }

            // An entry whose path matches an existing one ignoring case replaces it instead of
            // throwing, so the latest add wins.
            if (this.entries.Keys.Contains(file.PathInArchive.ToLower(CultureInfo.InvariantCulture)))
            {
                this.entries.Remove(file.PathInArchive.ToLower(CultureInfo.InvariantCulture));
            }

            this.entries.Add(file.PathInArchive.ToLower(CultureInfo.InvariantCulture), file);

            return true;
        }


        public bool AddEntry(string pathInArchive, byte[] entryContent)
        {
            return this.AddEntry(new ArchiveEntry(pathInArchive, entryContent, this.logger));
        }

        public void RemoveEntry(string pathInArchive)
        {
            if (this.entries.Keys.Contains(pathInArchive.ToLower(CultureInfo.InvariantCulture)))
            {
                this.entries.Remove(pathInArchive.ToLower(CultureInfo.InvariantCulture));
            }
        }
    }
}
