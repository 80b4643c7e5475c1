/*
 * Describes pools of directories, files and records and the three calls that reach them.
 * SendCommand opens, closes or erases a numbered pool, and SendWrite sends bytes that are already
 * encoded. SendRead reads through a record that locates the data by pool, directory, file, record
 * and transfer block. Each call returns a ushort status.
 */
using System;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public enum PoolType
    {
        APPLICATION_POOL = 1,
        SYSTEM_POOL
    }

    // VFS Admin RCB types
    public enum RecordType
    {
        /// <summary>
        /// LANGUAGE_DEFINITION_RECORD = 10, so TEXT_STRING_RECORD is 11 and CONVERSION_TABLE_RECORD
        /// is 12; VECTOR_DEFINITION_RECORD jumps to 19.
        /// </summary>
        LANGUAGE_DEFINITION_RECORD = 10,
        TEXT_STRING_RECORD,
        CONVERSION_TABLE_RECORD,
        VECTOR_DEFINITION_RECORD = 19
    }

    public enum VFSFileType
    {
        /// <summary>
        /// TEXT_STRING_FILE follows APPLICATION_TASK_FILE as 4, and no member has the value 2.
        /// </summary>
        PANEL_DEFINITION_FILE = 1,
        APPLICATION_TASK_FILE = 3,
        TEXT_STRING_FILE
    }

    public enum VfsError
    {
        /// <summary>
        /// Only VFS_OK is 0; the errors run from 1 to 12 in declaration order.
        /// </summary>
        VFS_OK = 0,
        VFS_ERROR,
        VFS_UNKNOWN_POOL,
        VFS_UNKNOWN_DCB,
        VFS_UNKNOWN_FCB,
        VFS_UNKNOWN_RCB,
        VFS_UNKNOWN_RECORD,
        VFS_CB_ALREADY_EXISTS,
        VFS_POOL_IS_FULL,
        VFS_POOL_IS_NOT_OPEN,
        VFS_POOL_IS_OPEN,
        VFS_MSG_BLOCK_INVALID,
        VFS_MOTOR_IS_RUNNING
    }

    public enum VfsCommand
    {
        VFS_POOL_OBJ = 1,
        VFS_DCB_OBJ,
        VFS_FCB_OBJ,
        VFS_RCB_OBJ,
        VFS_RECORD_OBJ,
        VFS_FILE_LENGTH_OBJ,
        VFS_POOL_ERASE_OBJ,
        VFS_DELETE_CB_OBJ,
        VFS_FREE_MEM_OBJ,
        VFS_OPEN_CMD,
        VFS_CLOSE_CMD,
        VFS_MSG_BLOCK_SIZE_CMD
    }

    /// <summary>
    /// Each member reuses its VfsCommand number (Open = 10, Close = 11, Erase = 7), so a cast gives
    /// the matching command.
    /// </summary>
    public enum VfsOperation
    {
        Open = VfsCommand.VFS_OPEN_CMD,
        Close = VfsCommand.VFS_CLOSE_CMD,
        Erase = VfsCommand.VFS_POOL_ERASE_OBJ
    }

    public interface IVfsReadRecord
    {
        VfsCommand Index { get; }

        ushort Pool { get; }

        ushort DirectoryType { get; }

        ushort DirectoryNumber { get; }

        ushort FileType { get; }

        ushort FileNumber { get; }

        ushort RecordType { get; }

        ushort RecordNumber { get; }

        /// <summary>
        /// This property is settable, unlike TransferBlock on IVfsWriteRecord.
        /// </summary>
        ushort TransferBlock { get; set; }

        byte[] Data { get; }
    }

    public interface IVfsWriteRecord
    {
        VfsCommand Index { get; }

        ushort Pool { get; }

        ushort DirectoryType { get; }

        ushort DirectoryNumber { get; }

        ushort FileType { get; }

        ushort FileNumber { get; }

        ushort RecordType { get; }

        ushort RecordNumber { get; }

        ushort TransferBlock { get; }

        ushort RecordLength { get; }

        byte[] RecordData { get; }

        byte[] Data { get; }
    }

    public interface IVfsWriteStruct
    {
        IVfsWriteRecord RecordStruct { get; }

        string Name { get; }

        ushort Attributes { get; }

        string LoadDate { get; }

        byte[] Data { get; }
    }

    public interface IVfsObject
    {
        bool SendWrite(byte[] data, out UInt16 status);

        bool SendCommand(VfsOperation operation, UInt16 poolNumber, out UInt16 status);

        /// <summary>
        /// record is passed by ref, so the call may replace the caller's record instance.
        /// </summary>
        bool SendRead(ref IVfsReadRecord record, out UInt16 status, out byte[] outputData);
    }
}
