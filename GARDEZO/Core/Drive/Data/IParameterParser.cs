using System;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.IO.Compression;

namespace GARDEZO.Core.Drive.Data
{
    public interface IParameterParser
    {
        /// <summary>
        /// TalsatorArchive defaults to null; a file name alone is accepted.
        /// </summary>
        ParameterBackup GatherParameters(String filename, IArchive TalsatorArchive = null);
    }
}
