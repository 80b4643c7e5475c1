using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
  /// <summary>
  /// access class to exchange system objects via BRIRINO object protocol
  /// </summary>
  public abstract class ProtocolClientBase : ProtocolCommandBase
  {
    /// <summary>
    /// instance address of parameter access object
    /// </summary>
    protected readonly short instance;

    /// <summary>
    /// timeout in [ms]
    /// </summary>
    protected readonly ushort maxDataLength;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="protocol">HMI protocol</param>
    /// <param name="logger">trace</param>
    /// <param name="accessKeyMask">instance address of parameter access object</param>
    /// <param name="timeoutMs">timeout in [ms]</param>
    protected internal ProtocolClientBase(ISyncDeviceProtocol protocol, ILogger logger, short accessKeyMask = 0, ushort timeoutMs = 512)
      : base(protocol, logger, false)
    {
      // The constructor arguments are stored in fields with other names: accessKeyMask becomes
      // instance, and timeoutMs becomes maxDataLength, which is sent in the requests.
      instance = accessKeyMask;
      maxDataLength = timeoutMs;
    }

    /// <summary>
    /// log a non zero status code as error
    /// </summary>
    /// <param name="status">status code</param>
    /// <param name="message">error message</param>
    /// <returns>true if status code is an error</returns>
    protected bool HandleErrorCode(short status, string message)
    {
      // Any nonzero status is logged as a Result value and counts as an error.
      if (status != 0)
      {
        logger.ErrorWithFormat(EncodedStrings.DecodeString(57883), new object[] { message, ((Result)status).ToString() });
        return true;
      }

      return false;
    }

    /// <summary>
    /// request mode of a command
    /// </summary>
    protected enum RequestMode
    {
      Read = 0,
      WriteWithResponse = 1,
      /// <summary>
      /// Sent without waiting, so no status can be checked.
      /// </summary>
      WriteWithoutResponse = 2,
    }
  }

  #region parameter

  /// <summary>
  /// access class to get/set parameter objects
  /// </summary>
  public class ParameterAccessClient : ProtocolClientBase, IParameterAccessObject
  {
    // Log text.
    private const string bririno_hmi__ObjectAccessAccessObject__GetParameterValueResponseError = "GetParameterValue answered with an error.";

    /// <summary>
    /// Constructor for permanent access mode
    /// </summary>
    /// <param name="protocol">HMI protocol</param>
    /// <param name="logger">trace</param>
    /// <param name="accessKeyMask">instance address of parameter access object</param>
    /// <param name="timeoutMs">timeout in [ms]</param>
    public ParameterAccessClient(ISyncDeviceProtocol protocol, ILogger logger, short accessKeyMask = 0, ushort timeoutMs = 512)
      : base(protocol, logger, accessKeyMask, timeoutMs)
    {
    }

    /// <summary>
    /// Retrieve parameter value
    /// </summary>
    /// <param name="mtr">parameter index (module , table, row)</param>
    /// <param name="size">expected size of parameter in byte (1: byte, 2: word, 4: long,  8: longlong, n: array n bytes)</param>
    /// <param name="value">value of set parameter</param>
    /// <param name="status">status of command</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool GetParameterValue(IMtrReference mtr, int size, out byte[] value, out sbyte status)
    {
      // Layout: command byte, instance, module, table, row, then maxDataLength, with each of the
      // last five as 2 bytes, 11 bytes in total.
      byte[] commandData = new byte[1 + 2 + 2 + 2 + 2 + 2];

      EndianBitConverter.WriteByte(commandData, 0, (byte)ParameterCommand2.GetValue, isLittleEndian);
      EndianBitConverter.WriteInt16(commandData, 1, instance, isLittleEndian);
      EndianBitConverter.WriteInt16(commandData, 3, mtr.Module, isLittleEndian);
      EndianBitConverter.WriteInt16(commandData, 5, mtr.Table, isLittleEndian);
      EndianBitConverter.WriteInt16(commandData, 7, mtr.Row, isLittleEndian);
      EndianBitConverter.WriteUInt16(commandData, 9, maxDataLength, isLittleEndian);

      IDeviceProtocolMessage response;
      protocol.SendRead(new DeviceProtocolMessage(105, commandData, MessageType.ANSWER), out response, 0);

      status = EndianBitConverter.ToSByte(response.Data[0]);

      const int index = 1;

      // Fails on an error status or when the response is too short to hold size bytes after the
      // status byte, for example size 4 needs at least 5 bytes.
      if ( HandleErrorCode(status, bririno_hmi__ObjectAccessAccessObject__GetParameterValueResponseError) || response.Data.Length < index + size)
      {
        value = null;
        return false;
      }

      value = new byte[size];
      // Only size bytes are taken, and any extra bytes in the response are ignored.
      Array.Copy(response.Data, index, value, 0, size);

      return true;
    }

    private enum ParameterCommand2
    {
      GetValue = 3,
    }
  }

  #endregion parameter
}
