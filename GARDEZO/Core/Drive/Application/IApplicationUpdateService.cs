/*
 * Defines application updates on a drive from a zip archive or an archive path, and selecting or
 * listing installed applications keyed by a byte number. A VFS pipeline lets a parser turn a
 * stream into statements and an executer run a stream. Both read further files by name through
 * IVfsFileProvider.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Platform.IO.Compression;

namespace GARDEZO.Core.Drive.Application
{
    public interface IApplicationUpdateService
    {
        IServiceReturn Execute(IArchive archive);
        IServiceReturn Execute(string archivePath);
        bool SetActiveApplication(byte applicationNumber);
        IDictionary<byte, IApplicationInfoStructure> ListApplications();
    }

    public interface IVfsExecuter
    {
        void Execute(IVfsFileProvider fileProvider, System.IO.Stream stream);
    }

    public interface IVfsParser
    {
        IList<IVfsStatement> Parse(IVfsFileProvider fileProvider, System.IO.Stream stream);
    }

    public interface IVfsFileProvider
    {
        byte[] GetEntry(string fileName);
    }

    public interface IVfsStatement
    {
        ushort Pool { get; }
        string StatementName { get; }
        Transport.HMI.Object.IVfsWriteStruct GetAsWriteStruct();
        IList<Transport.HMI.Object.IVfsWriteRecord> GetRecordStructs();
    }
}
