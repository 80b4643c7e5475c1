/*
 * Reads and writes ZIP archives through SharpZipLib, converting them to and from the in-memory
 * ZipArchive. Each OpenArchive overload funnels into ReadArchive, which decompresses every file
 * entry into a byte array before the source is closed. Each SaveArchive overload funnels into
 * WriteArchive, which compresses the entries in GetEntryList order. File paths are opened through
 * the injected file factory, and a null password means no encryption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.IO;
using GARDEZO.Core.Platform.IO.Compression;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using FileAccess = GARDEZO.Core.Platform.IO.FileAccess;
using FileMode = GARDEZO.Core.Platform.IO.FileMode;

namespace App
{

    public class ZipArchiveFactory : IArchiveFactory
    {
        private readonly IFileFactory fileFactory;
        private readonly ILogger logger;

        public ZipArchiveFactory(IFileFactory fileFactory, ILogger logger)
        {
            this.fileFactory = fileFactory;
            this.logger = logger;
        }

        public IArchive CreateArchive()
        {
            return new ZipArchive(this.logger);
        }

        public IArchive OpenArchive(string path)
        {
            return this.OpenArchive(path, (string)null);
        }

        public IArchive OpenArchive(string path, string password)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            try
            {
                // The first attempt uses the file factory's default access. If that is refused,
                // the retry asks only for read access, which is all that reading needs.
                return this.ReadArchive(
                    this.fileFactory.Open(path, FileMode.Open), password);
            }
            catch (UnauthorizedAccessException)
            {

                return this.ReadArchive(
                    this.fileFactory.Open(path, FileMode.Open, FileAccess.Read), password);
            }
        }

        public IArchive OpenArchive(IArchiveEntry entry)
        {
            return this.OpenArchive(entry, (string)null);
        }

        public IArchive OpenArchive(IArchiveEntry entry, string password)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            // Wrapping the entry's bytes in a read-only MemoryStream lets an archive nested inside
            // another be opened without writing it to disk.
            return this.ReadArchive(new MemoryStream(entry.Content, false), password);
        }

        public IArchive OpenArchive(Stream stream)
        {
            return this.OpenArchive(stream, (string)null);
        }

        public IArchive OpenArchive(Stream stream, string password)
        {
            // No null check is made here; the stream goes straight to ReadArchive.
            return this.ReadArchive(stream, password);
        }

        public void SaveArchive(string path, IArchive archive)
        {
            this.SaveArchive(path, (string)null, archive);
        }

        public void SaveArchive(string path, string password, IArchive archive)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path");
            }

            if (archive == null)
            {
                throw new ArgumentNullException("archive");
            }

            this.WriteArchive(this.fileFactory.Open(path, FileMode.Create),
                password, archive);
        }

        public MemoryStream SaveArchive(IArchive archive)
        {
            return this.SaveArchive(archive, (string)null);
        }

        public MemoryStream SaveArchive(IArchive archive, string password)
        {
            if (archive == null)
            {
                throw new ArgumentNullException("archive");
            }

            var memoryStream = new MemoryStream();

            this.WriteArchive(memoryStream, password, archive);

            // WriteArchive closes memoryStream, so its bytes are copied out with ToArray, which
            // still works on a closed MemoryStream. They go into a fresh, open stream positioned
            // at the start.
            return new MemoryStream(memoryStream.ToArray());
        }

        public bool TestArchive(string path, string password = null)
        {
            try
            {
                using (var zipFile = new ZipFile(this.fileFactory.Open(path, FileMode.Open)))
                {
                    if (password != null)
                    {
                        zipFile.Password = password;
                    }

                    // Passing true makes the library check entry data as well as headers. Any
                    // failure, such as a wrong password or an unreadable file, comes back as false
                    // through the catch.
                    return zipFile.TestArchive(true);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void WriteArchive(Stream stream, string password, IArchive archive)
        {
            using (var zipOutputStream = new ZipOutputStream(stream))
            {
                // Level 3 on SharpZipLib's 0–9 scale trades some compression for speed.
                zipOutputStream.SetLevel(3);

                if (password != null)
                {
                    // The password is set before any entry is put, so it applies to every entry.
                    zipOutputStream.Password = password;
                }

                foreach (var entryPath in archive.GetEntryList())
                {
                    var entry = archive.GetEntry(entryPath);

                    // Uses the entry's own path rather than the lowercased key. Each entry is
                    // stamped with the time of writing, not any earlier time.
                    var newEntry = new ZipEntry(entry.PathInArchive) { DateTime = DateTime.Now };

                    zipOutputStream.PutNextEntry(newEntry);

                    StreamUtils.Copy(new MemoryStream(entry.Content), zipOutputStream, new byte[4096]);

                    zipOutputStream.CloseEntry();
                }

                // Because the zip stream owns the target, Close releases it too, which frees a
                // file handle once writing ends.
                zipOutputStream.IsStreamOwner = true;
                zipOutputStream.Close();
            }
        }

        private IArchive ReadArchive(Stream stream, string password)
        {
            IList<IArchiveEntry> list = new List<IArchiveEntry>();

            ZipFile zipFile = null;

            try
            {
                using (zipFile = new ZipFile(stream))
                {
                    if (password != null)
                    {
                        zipFile.Password = password;
                    }

                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        // Directory entries are skipped; only files become ArchiveEntry objects.
                        if (zipEntry.IsFile)
                        {
                            var ms = new MemoryStream();

                            // Each file is fully decompressed into memory, so the returned archive
                            // keeps no reference to the stream.
                            StreamUtils.Copy(zipFile.GetInputStream(zipEntry), ms, new byte[4096]);

                            list.Add(new ArchiveEntry(zipEntry.Name, ms.ToArray(), this.logger));
                        }
                    }

                    // The archive is built before the ZipFile is disposed, and the ZIP file
                    // comment is carried across.
                    return new ZipArchive(this.logger, list,
                        zipFile.ZipFileComment);
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                }
            }
        }
    }
}
