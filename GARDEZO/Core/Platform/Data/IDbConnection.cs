/*
 * Creates a database connection from raw file bytes through CreateMdbConnection. It reads whole
 * tables, optionally ordered, or query results as IDataTable; connections are IDisposable.
 */
using System;
using GARDEZO.Core.Platform.Data.DataTable;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Data
{
    [ComVisible(true)]
    public interface IDbConnectionFactory
    {
        IDbConnection CreateMdbConnection(byte[] databaseFile);
    }

    [ComVisible(true)]
    public interface IDbConnection : IDisposable
    {
        IDataTable GetDataTable(string tableName, string orderBy = null);
        IDataTable RunQuery(string query);
    }
}
