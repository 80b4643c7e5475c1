/*
 * Pairs a path inside an archive with that entry's bytes; both are set once by the constructor and
 * are read-only to other code.
 */
#region using

using ICSharpCode.SharpZipLib.Zip;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform.IO.Compression;

#endregion

namespace App
{
    public class ArchiveEntry : IArchiveEntry
    {
        private byte[] byContent;
        private string sPathInArchive;

        #region constructors

        public ArchiveEntry(string sPathInArchive, byte[] oContent, ILogger oLogger)
        {
            // The array is kept by reference, not copied, so later changes the caller makes to it
            // show through Content.
            PathInArchive = sPathInArchive;
            Content = oContent;
        }

        #endregion

        #region properties

        public byte[] Content
        {
            get { return byContent; }
            private set { this.byContent = value; }
        }

        public string PathInArchive
        {
            get { return sPathInArchive; }
            private set { this.sPathInArchive = value; }
        }

        #endregion
    }
}
