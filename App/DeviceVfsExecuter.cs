/*
 * Runs a parsed script of pool statements against a device. Execute parses the stream with the
 * file provider, closes pool 1 first, then dispatches each statement by name to a struct write,
 * record writes, a pool erase, or a close followed by a device reset. Writes go through OpenPool,
 * which keeps the open pool in _currentPool so that repeated writes to the same pool send no extra
 * open command. A failed device command raises InvalidOperationException, except a close answered
 * with code 9 and an open answered with code 10. ArchiveFileProvider gives the parser file
 * contents from an archive, looked up by entry name.
 */
using System;
using System.IO;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class DeviceVfsExecuter : IVfsExecuter
    {
        /// <summary>
        /// Sentinel for no open pool. It also bounds the valid pool numbers: OpenPool accepts pools
        /// 0 to 4 and throws for 5 or more.
        /// </summary>
        private const ushort NoPool = 5;
        private const ushort InitialPool = 1;
        /// <summary>
        /// Error code that ClosePool ignores when the close command fails.
        /// </summary>
        private const ushort PoolNotOpenError = 9;
        /// <summary>
        /// Error code that OpenPool ignores when the open command fails; the pool is still recorded
        /// as open.
        /// </summary>
        private const ushort PoolAlreadyOpenError = 10;

        private readonly IVfsParser _parser;
        private readonly IVfsObject _vfsObject;
        private readonly IInitObject _initObject;
        private readonly ILogger _logger;
        /// <summary>
        /// Pool held open by this executer. It starts at NoPool, is set by OpenPool and is cleared
        /// only by CloseCurrentPool.
        /// </summary>
        private ushort _currentPool = NoPool;

        public DeviceVfsExecuter(IVfsParser parser,
                                 IVfsObject vfsObject,
                                 IInitObject initObject,
                                 ILogger logger)
        {
            _parser = parser;
            _vfsObject = vfsObject;
            _initObject = initObject;
            _logger = logger;
        }

        public void Execute(IVfsFileProvider fileProvider, Stream stream)
        {
            var statements = _parser.Parse(fileProvider, stream);
            // Pool 1 is closed up front, and a reply of code 9 is ignored. _currentPool is not
            // changed here.
            ClosePool(InitialPool);
            foreach (var statement in statements)
            {
                // Null entries from the parser are skipped instead of stopping the run.
                if (null == statement)
                {
                    continue;
                }

                // Four statement names share the single struct write path. A statement is handled
                // only by the first branch that matches.
                if (statement.StatementName.Equals(EncodedStrings.DecodeString(7019)) ||
                    statement.StatementName.Equals(EncodedStrings.DecodeString(50318)) ||
                    statement.StatementName.Equals(EncodedStrings.DecodeString(50327)) ||
                    statement.StatementName.Equals(EncodedStrings.DecodeString(50336)))
                {
                    WriteStruct(statement.Pool, statement.GetAsWriteStruct());
                    continue;
                }

                if (statement.StatementName.Equals(EncodedStrings.DecodeString(50349)))
                {
                    // Records are written in order. The first record opens the pool and the rest
                    // reuse it, and a failing record throws with the earlier records already
                    // written.
                    foreach (var record in statement.GetRecordStructs())
                    {
                        WriteRecord(statement.Pool, record);
                    }
                    continue;
                }

                if (statement.StatementName.Equals(EncodedStrings.DecodeString(50370)))
                {
                    _logger.DebugWithFormat(EncodedStrings.DecodeString(50389), statement.Pool);
                    ushort errorCode;
                    // Erase is sent directly, without OpenPool, so _currentPool is not touched. On
                    // failure the error code is not inspected, and the exception carries only the
                    // pool number.
                    if (!_vfsObject.SendCommand(VfsOperation.Erase, statement.Pool, out errorCode))
                    {
                        throw new InvalidOperationException(
                            string.Format(EncodedStrings.DecodeString(50438), statement.Pool));
                    }
                    continue;
                }

                if (statement.StatementName.Equals(EncodedStrings.DecodeString(7150)))
                {
                    // The tracked pool is closed and forgotten before the reset, so the next write
                    // sends a fresh open command.
                    CloseCurrentPool();
                    _initObject.ResetDevice();
                }
            }
        }

        /// <summary>
        /// Opens the target pool if needed, then sends the struct data. A failed write throws with
        /// the device error code.
        /// </summary>
        private void WriteStruct(ushort pool, IVfsWriteStruct writeStruct)
        {
            OpenPool(pool);

            _logger.DebugWithFormat(EncodedStrings.DecodeString(50489), writeStruct.ToString());
            ushort errorCode;
            if (!_vfsObject.SendWrite(writeStruct.Data, out errorCode))
            {
                throw new InvalidOperationException(
                    string.Format(EncodedStrings.DecodeString(50534), errorCode));
            }
        }

        private void WriteRecord(ushort pool, IVfsWriteRecord record)
        {
            OpenPool(pool);

            _logger.DebugWithFormat(EncodedStrings.DecodeString(50613), record.ToString());
            ushort errorCode;
            if (!_vfsObject.SendWrite(record.Data, out errorCode))
            {
                throw new InvalidOperationException(
                    string.Format(EncodedStrings.DecodeString(50652), errorCode));
            }
        }

        private void ClosePool(ushort pool)
        {
            _logger.DebugWithFormat(EncodedStrings.DecodeString(50725), pool);
            ushort errorCode;
            if (!_vfsObject.SendCommand(VfsOperation.Close, pool, out errorCode))
            {
                if (errorCode != PoolNotOpenError)
                {
                    throw new InvalidOperationException(
                        string.Format(EncodedStrings.DecodeString(50774), pool)
                        );
                }
            }
        }
        
        /// <summary>
        /// _currentPool is cleared before the close is sent, so it reads NoPool even if ClosePool
        /// throws.
        /// </summary>
        private void CloseCurrentPool()
        {
            var pool = _currentPool;
            _currentPool = NoPool;
            ClosePool(pool);
        }

        /// <summary>
        /// Example: with _currentPool at 5 and pool 2 requested, Open is sent and _currentPool
        /// becomes 2. A later call for pool 2 returns at the equality check without sending
        /// anything.
        /// </summary>
        private void OpenPool(ushort pool)
        {
            if (pool >= NoPool)
            {
                throw new InvalidOperationException(
                        string.Format(EncodedStrings.DecodeString(50825), pool)
                        );
            }

            if (pool == _currentPool)
            {
                return;
            }

            if (_currentPool != NoPool)
            {
                _logger.DebugWithFormat(
                    EncodedStrings.DecodeString(50874), _currentPool);
                return;
            }

            _logger.DebugWithFormat(EncodedStrings.DecodeString(50919), pool);
            ushort errorCode;
            if (!_vfsObject.SendCommand(VfsOperation.Open, pool, out errorCode))
            {
                if (errorCode != PoolAlreadyOpenError)
                {
                    throw new InvalidOperationException(
                        string.Format(EncodedStrings.DecodeString(50968), pool)
                        );
                }
            }
            _currentPool = pool;
        }
    }

    public class ArchiveFileProvider : IVfsFileProvider
    {
        private readonly IArchive _archive;

        public ArchiveFileProvider(IArchive archive)
        {
            _archive = archive;
        }

        public byte[] GetEntry(string fileName)
        {
            // Returns the raw bytes of the named entry. The entry returned by the archive is used
            // directly.
            return _archive.GetEntry(fileName).Content;
        }
    }
}
