using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
  /// <summary>
  /// access class to open/close and read/write files in control
  /// BRIRINO object file transfer protocol
  /// </summary>
  public class FileSystemClient : ProtocolClientBase, IFileSystemObject
  {
    // Log text.
    private const string bririno_hmi__FileSystemAccessObject__offset_not_ok = "File read answered for another offset.";

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="protocol">HMI protocol</param>
    /// <param name="logger">trace</param>
    /// <param name="accessKeyMask">instance address of parameter access object</param>
    /// <param name="timeoutMs">timeout in [ms]</param>
    public FileSystemClient(ISyncDeviceProtocol protocol, ILogger logger, short accessKeyMask = 0, ushort timeoutMs = 512)
      : base(protocol, logger, accessKeyMask, timeoutMs)
    {
    }

    /// <summary>
    /// Open a file in BririNo
    /// </summary>
    /// <param name="mode">file open mode</param>
    /// <param name="fileName">file name</param>
    /// <param name="handle">Index to allocated file record if result code is COMMAND_OK</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_OPEN if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool OpenFile(FileOpenMode mode, string fileName, out byte handle, out byte status)
    {
      // Stays 0 whenever the exchange fails, so a caller must check the return value before using
      // the handle.
      handle = 0;

      // Request body is the single mode byte followed directly by the encoded file name.
      byte[] data = EndianBitConverter.ConcatBytes(new[] { new[] { (byte)mode }, EndianBitConverter.GetBytes(fileName, true) });
      byte[] responseData;

      if (!ExecuteCommand(EncodedStrings.DecodeString(57067), null, (byte)FileCommand.Open, out status, out responseData, data, RequestMode.WriteWithResponse))
        return false;

      // The first byte behind command and status is the file record index, which the later Read,
      // Write and Close calls take as their handle.
      handle = responseData[0];

      return true;
    }

    /// <summary>
    /// close file with specified index
    /// </summary>
    /// <param name="handle">Index to file record</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_CLOSE if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool CloseFile(byte handle, out byte status)
    {
      return ExecuteCommand(EncodedStrings.DecodeString(57084), handle, (byte)FileCommand.Close, out status, null, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// read a datablock (len, offset) from a certain file with the specified index
    /// </summary>
    /// <param name="handle">Index to file record</param>
    /// <param name="length">length of datablock to read</param>
    /// <param name="offset">offset in file</param>
    /// <param name="data">read data</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_INVALID_INDEX if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool ReadFile(byte handle, ushort length, uint offset, out byte[] data, out byte status)
    {
      // Stays null whenever false is returned, including the case where the echoed offset does not
      // match.
      data = null;

      // Request body is the 2-byte length followed by the 4-byte offset, for example length 256 at
      // offset 1024 gives six bytes in the configured byte order.
      byte[] commandData = EndianBitConverter.ConcatBytes(new[] { EndianBitConverter.GetBytes(length, isLittleEndian), EndianBitConverter.GetBytes(offset, isLittleEndian) });
      byte[] responseData;

      if (!ExecuteCommand(EncodedStrings.DecodeString(57103), handle, (byte)FileCommand.Read, out status, out responseData, commandData, RequestMode.Read))
        return false;

      // return read length (from response telegram)
      data = new byte[EndianBitConverter.ReadUInt16(responseData, 0, isLittleEndian)];
      
      // The response repeats length (bytes 0..1) and offset (bytes 2..5) before the payload starts
      // at byte 6; a differing offset means the block belongs elsewhere in the file, so it is
      // rejected.
      if (EndianBitConverter.ReadUInt32(responseData, 2, isLittleEndian) != offset)
      {
        logger.Error(bririno_hmi__FileSystemAccessObject__offset_not_ok);
        return false;
      }

      // copy bytes
      Buffer.BlockCopy(responseData, 6, data, 0, data.Length);

      return true;
    }

    /// <summary>
    /// write a datablock (len, offset) to a certain file with the specified index
    /// </summary>
    /// <param name="handle">Index to file record</param>
    /// <param name="length">length of datablock to write</param>
    /// <param name="offset">offset in file</param>
    /// <param name="data">byte array to be written</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_INVALID_INDEX if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool WriteFile(byte handle, ushort length, uint offset, byte[] data, out byte status)
    {
      // Body is length, offset and then the payload bytes; length is sent as given and is not
      // derived from the payload size.
      byte[] commandData = EndianBitConverter.ConcatBytes(new[]
      {
        EndianBitConverter.GetBytes(length, isLittleEndian),
        EndianBitConverter.GetBytes(offset, isLittleEndian),
        data
      });
      return ExecuteCommand(EncodedStrings.DecodeString(57171), handle, (byte)FileCommand.Write, out status, commandData, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// delete a file specified by name
    /// </summary>
    /// <param name="fileName">file name to delete</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_DELETE if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool DeleteFile(string fileName, out byte status)
    {
      return ExecuteCommand(EncodedStrings.DecodeString(57190), null, (byte)FileCommand.Delete, out status, EndianBitConverter.GetBytes(fileName, true), RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// rename a file specified by old name
    /// </summary>
    /// <param name="oldName">old file name to rename</param>
    /// <param name="newName">new file name</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_RENAME if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool Rename(string oldName, string newName, out byte status)
    {
      // Both names are encoded the same way and concatenated, old name first, with no separator
      // added here.
      byte[] data = EndianBitConverter.ConcatBytes(new[] { EndianBitConverter.GetBytes(oldName, true), EndianBitConverter.GetBytes(newName, true) });
      
      return ExecuteCommand(EncodedStrings.DecodeString(57211), null, (byte)FileCommand.Rename2, out status, data, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// copy a file specified by name
    /// </summary>
    /// <param name="source">source file</param>
    /// <param name="destination">destination file</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_FILE_RENAME if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool CopyFile(string source, string destination, out byte status)
    {
      // Source name precedes destination name in the request body.
      byte[] data = EndianBitConverter.ConcatBytes(new[] { EndianBitConverter.GetBytes(source, true), EndianBitConverter.GetBytes(destination, true) });

      return ExecuteCommand(EncodedStrings.DecodeString(57224), null, (byte)FileCommand.Copy, out status, data, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// Get files List from a certain directory
    /// </summary>
    /// <param name="entry">First entry</param>
    /// <param name="directory">Directory path</param>
    /// <param name="listing">File listing string with "\t" and "\n" after each entry</param>
    /// <param name="status">CONTROL_OK if directory list is given, ERROR_FILE_NOT_FOUND otherwise</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool DirList(ushort entry, string directory, out string listing, out byte status)
    {
      listing = null;

      // The entry number comes first so the listing can be requested starting at a later entry;
      // the directory path follows it.
      byte[] data = EndianBitConverter.ConcatBytes(new[] { EndianBitConverter.GetBytes(entry, isLittleEndian), EndianBitConverter.GetBytes(directory, true) });
      byte[] responseData;

      if (!ExecuteCommand(EncodedStrings.DecodeString(57241), null, (byte)FileCommand.DirList2, out status, out responseData, data, RequestMode.Read))
        return false;

      // The listing is read as a C string from the start of the response data.
      listing = EndianBitConverter.ReadCString(responseData, 0, 0);

      return true;
    }

    /// <summary>
    /// LogIn
    /// </summary>
    /// <param name="mode">login mode</param>
    /// <param name="value">login parameter: Step Number or Tool Name</param>
    /// <param name="attributes">file attributes</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_LOGIN if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool Login(LoginMode mode, string value, out byte[] attributes, out byte status)
    {
      // Request body is the mode byte followed by the login value; any data behind command and
      // status comes back as the attributes, which stay null if the response carries none.
      byte[] data = EndianBitConverter.ConcatBytes(new[] { new[] { (byte)mode }, EndianBitConverter.GetBytes(value, true) });

      return ExecuteCommand(EncodedStrings.DecodeString(57256), null, (byte)FileCommand.Login2, out status, out attributes, data, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// Make directory
    /// </summary>
    /// <param name="name">directory name</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_DIRECTORY_CREATE if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool Mkdir(string name, out byte status)
    {
      return ExecuteCommand(EncodedStrings.DecodeString(57267), null, (byte)FileCommand.MakeDir, out status, EndianBitConverter.GetBytes(name, true), RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// Remove directory
    /// </summary>
    /// <param name="name">directory name</param>
    /// <param name="status">CONTROL_OK if command accepted, ERROR_DIRECTORY_REMOVE if command rejected</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool Rmdir(string name, out byte status)
    {
      return ExecuteCommand(EncodedStrings.DecodeString(57278), null, (byte)FileCommand.RemoveDir, out status, EndianBitConverter.GetBytes(name, true), RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// Set the attributes of a file
    /// </summary>
    /// <param name="attributes">attribute bits</param>
    /// <param name="name">file name</param>
    /// <param name="status">status byte of response</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool SetFileAttributes(ushort attributes, string name, out byte status)
    {
      byte[] data = EndianBitConverter.ConcatBytes(new[] { EndianBitConverter.GetBytes(attributes, isLittleEndian), EndianBitConverter.GetBytes(name, true) });

      return ExecuteCommand(nameof(FileCommand.SetAttributes), null, (byte)FileCommand.SetAttributes, out status, data, RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// Get the attributes of a file
    /// </summary>
    /// <param name="name">file name</param>
    /// <param name="attributes">response data behind command and status byte</param>
    /// <param name="status">status byte of response</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool GetFileAttributes(string name, out byte[] attributes, out byte status)
    {
      return ExecuteCommand(nameof(FileCommand.GetAttributes), null, (byte)FileCommand.GetAttributes, out status, out attributes, EndianBitConverter.GetBytes(name, true), RequestMode.WriteWithResponse);
    }

    /// <summary>
    /// send a file system command, response data is discarded
    /// </summary>
    /// <param name="commandName">command name for trace</param>
    /// <param name="handle">optional file record index</param>
    /// <param name="command">command code</param>
    /// <param name="status">status byte of response</param>
    /// <param name="data">command data</param>
    /// <param name="mode">request mode</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    private bool ExecuteCommand(string commandName, byte? handle, byte command, out byte status, byte[] data = null, RequestMode mode = RequestMode.WriteWithResponse)
    {
      // Overload for commands whose response payload the caller does not need.
      byte[] responseData;
      return ExecuteCommand(commandName, handle, command, out status, out responseData, data, mode);
    }

    /// <summary>
    /// send a file system command
    /// </summary>
    /// <param name="commandName">command name for trace</param>
    /// <param name="handle">optional file record index</param>
    /// <param name="command">command code</param>
    /// <param name="status">status byte of response</param>
    /// <param name="responseData">response data behind command and status byte</param>
    /// <param name="data">command data</param>
    /// <param name="mode">request mode</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    private bool ExecuteCommand(string commandName, byte? handle, byte command, out byte status, out byte[] responseData, byte[] data = null, RequestMode mode = RequestMode.WriteWithResponse)
    {
      logger.InfoWithFormat(EncodedStrings.DecodeString(57289), new object[] { commandName, command });

      // A null body is treated as empty so the frame can still be built.
      if (data == null)
        data = new byte[0];

      responseData = null;

      byte[] message;
      // Frame layout: command byte, then the handle byte when present, then the body; for example
      // Close with handle 3 and no body is two bytes.
      if (handle.HasValue)
      {
        message = new byte[2 + data.Length];
        message[1] = handle.Value;
        Buffer.BlockCopy(data, 0, message, 2, data.Length);
      }
      else
      {
        message = new byte[1 + data.Length];
        Buffer.BlockCopy(data, 0, message, 1, data.Length);
      }

      // Set last because the handle and data copies above leave byte 0 free for it.
      message[0] = command;

      IDeviceProtocolMessage response;
      switch (mode)
      {
        case RequestMode.Read:
          protocol.SendRead(new DeviceProtocolMessage(101, message, MessageType.ANSWER), out response, 0);
          break;
        case RequestMode.WriteWithResponse:
          protocol.SendWriteWithResponse(new DeviceProtocolMessage(101, message, MessageType.ANSWER), out response, 0);
          break;
        // Without a response there is no status to check, so 0 is reported and success is assumed.
        default:
          status = 0;
          protocol.SendWrite(new DeviceProtocolMessage(101, message, MessageType.ANSWER));
          return true;
      }

      byte responseCommand;
      ParseResponse(response.Data, out responseCommand, out status);

      // A response is accepted only if it echoes the same command code and carries status 0;
      // anything else counts as failure.
      if (command != responseCommand || status != 0)
      {
        LogError(commandName, string.Format(EncodedStrings.DecodeString(57380), status));
        return false;
      }

      // A response of only command and status leaves responseData null rather than an empty array.
      if (response.Data.Length <= 2)
        return true;

      // Everything behind the two header bytes is handed to the caller.
      responseData = new byte[response.Data.Length - 2];
      Buffer.BlockCopy(response.Data, 2, responseData, 0, responseData.Length);

      return true;
    }

    /// <summary>
    /// split command code and status byte from response data
    /// </summary>
    /// <param name="data">response data</param>
    /// <param name="command">command code</param>
    /// <param name="status">status byte</param>
    /// <param name="offset">start offset in response data</param>
    private static void ParseResponse(byte[] data, out byte command, out byte status, int offset = 0)
    {
      // Expects at least offset + 2 bytes; a shorter response throws here.
      command = data[offset];
      status = data[offset + 1];
    }

    /// <summary>
    /// These values are the command codes sent in the first byte of each frame and matched against
    /// the response, so they must not be renumbered.
    /// </summary>
    private enum FileCommand
    {
      Open = 1,
      Close = 2,
      Read = 3,
      Write = 4,
      Delete = 5,
      Rename2 = 6,
      Copy = 7,
      DirList2 = 8,
      SetAttributes = 9,
      GetAttributes = 10,
      Login2 = 11,
      MakeDir = 12,
      RemoveDir = 13,
    }
  }
}
