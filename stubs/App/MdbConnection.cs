// Stand-in: the Access (MDB) database engine (Windows OleDb/Jet) that the parameter files and the
// formatter tables are read with. It is not available on this machine, so opening a database
// fails with NotSupportedException.
using System;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    internal class MdbConnection : IDbConnection
    {
        internal MdbConnection(byte[] databaseFile)
        {
            throw new NotSupportedException("No Access (MDB) database engine is available.");
        }

        public IDataTable GetDataTable(string tableName, string orderBy = null)
        {
            throw new NotSupportedException();
        }

        public IDataTable RunQuery(string query)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }
}
