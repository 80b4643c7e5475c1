using GARDEZO.Core.Platform.IO.Compression;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Data
{
    /// <summary>
    /// GetDbConnection opens that single database through the factory passed in.
    /// </summary>
    [ComVisible(true)]
    public interface IDbArchive : IArchive
    {
        /* contains at most one database file (i.e. having '.mdb' as extension) */

        IDbConnection GetDbConnection(string currentId, IDbConnectionFactory dbFactory);
    }
}
