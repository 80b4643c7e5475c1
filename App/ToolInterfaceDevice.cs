/*
 * Drives a tool interface on the device through messages under access class 106. OpenToolInterface
 * returns a handle, which the other calls send back in byte 1 of their requests until
 * CloseToolInterface releases it. Each reply is checked for an echo of the command code in byte 0
 * and for a minimum length. Byte 1 of the reply is then taken as the status and passed to
 * HandleErrorCode, and the method returns the inverse of that result.
 */
using System;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Logger;

namespace App
{
  public class ToolInterfaceDevice : ProtocolClientBase, IToolInterfaceObject
  {
    // Private variables

    private const int accessClass = 106;

    /// <summary>
    /// Builds the reference object that UpdateFaultMenu returns.
    /// </summary>
    private readonly IReferenceFactory referenceFactory;
 
    // Constructor
  
    public ToolInterfaceDevice(ISyncDeviceProtocol protocol, IReferenceFactory referenceFactory, ILogger logger, short objectGroup = 0, ushort maxPacketSize = 512) 
      : base(protocol, logger, objectGroup, maxPacketSize)
    {
      this.referenceFactory = referenceFactory;
    }

    // Public methods

    public bool OpenToolInterface(out byte handle, out byte status)
    {
      byte[] data = new byte[1];
      handle = status = 0;

      // Create request
      EndianBitConverter.WriteByte(data, 0, (byte) ToolCommand.OpenInterface, isLittleEndian);

      // Send request and receive response
      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, data, MessageType.ANSWER), out response);

      // Handle response
      if (response.Data[0] != (byte) ToolCommand.OpenInterface || response.Data.Length < 3)
        return false;

      // Status and handle are set before the status check, so callers receive them even when the
      // method returns false.
      status = response.Data[1];
      handle = response.Data[2];

      return !HandleErrorCode(status, "OpenToolInterface");
    }

    public bool CloseToolInterface(byte handle, out byte status)
    {
      status = 0;
      byte[] data = new byte[2];

      // Create request
      EndianBitConverter.WriteByte(data, 0, (byte)ToolCommand.CloseInterface, isLittleEndian);
      EndianBitConverter.WriteByte(data, 1, handle, isLittleEndian);

      // Send request and receive response
      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, data, MessageType.ANSWER), out response);

      // Handle response
      if (response.Data[0] != (byte)ToolCommand.CloseInterface || response.Data.Length < 2)
        return false;

      status = response.Data[1];

      return !HandleErrorCode(status, "CloseToolInterface");
    }

    public bool WriteProcessData(byte handle, byte index, byte[] data, out byte status)
    {
      status = 0;
      // The request is a four-byte header (command, handle, index, word count) followed by the
      // data.
      byte[] array = new byte[4 + data.Length];

      array[0] = (byte) ToolCommand.WriteProcessData2;
      array[1] = handle;
      array[2] = index;
      // Counts 4-byte words using integer division; for example, 8 bytes give 2.
      array[3] = (byte) (data.Length/4);

      Array.Copy(data, 0, array, 4, data.Length);

      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, array, MessageType.ANSWER), out response);

      if (response.Data[0] != (byte) ToolCommand.WriteProcessData2 || response.Data.Length < 2)
        return false;

      status = response.Data[1];

      return !HandleErrorCode(status, "WriteProcessData");
    }

    public bool ReadProcessData(byte handle, byte index, byte count, out byte[] data, out byte status)
    {
      status = 0;
      data = null;

      var requestBuffer = new byte[4];
      requestBuffer[0] = (byte) ToolCommand.ReadProcessData2;
      requestBuffer[1] = handle;
      requestBuffer[2] = index;
      // count is given in 4-byte words, matching the word count that WriteProcessData sends.
      requestBuffer[3] = count;

      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, requestBuffer, MessageType.ANSWER), out response);

      // The reply must hold the two header bytes plus count words; for count 3, it must be at
      // least 14 bytes long.
      if (response.Data[0] != (byte) ToolCommand.ReadProcessData2 || response.Data.Length < 2 + count*4)
        return false;

      status = response.Data[1];

      // Everything after the header is returned, including any bytes beyond count words, and data
      // is filled even when the status check then fails.
      data = new byte[response.Data.Length - 2];
      Buffer.BlockCopy(response.Data, 2, data, 0, data.Length);
 
      return !HandleErrorCode(status, "ReadProcessData");
    }

    public bool ClearFaultHistory(byte handle, out byte status)
    {
      status = 0;
      var requestBuffer = new byte[2];

      requestBuffer[0] = (byte) ToolCommand.ClearFaultHistory2;
      requestBuffer[1] = handle;

      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, requestBuffer, MessageType.ANSWER), out response);

      if (response.Data[0] != (byte) ToolCommand.ClearFaultHistory2 || response.Data.Length < 2)
        return false;

      status = response.Data[1];

      return !HandleErrorCode(status, "ClearFaultHistory");
    }

    public bool UpdateFaultMenu(byte handle, FaultState stateMask, FaultType typeMask, out IMtReference index, out byte status)
    {
      status = 0;
      index = null;

      var requestBuffer = new byte[10];

      requestBuffer[0] = (byte) ToolCommand.UpdateFaultMenu2;
      requestBuffer[1] = handle;

      // Both masks are cast through int and written as 4-byte values with isLittleEndian false, at
      // offsets 2 and 6.
      EndianBitConverter.WriteUInt32(requestBuffer, 2, (uint)(int)stateMask, false);
      EndianBitConverter.WriteUInt32(requestBuffer, 6, (uint)(int)typeMask, false);

      IDeviceProtocolMessage response;
      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, requestBuffer, MessageType.ANSWER), out response);

      // Six bytes are needed: the echo, the status and two 16-bit values.
      if (response.Data[0] != (byte) ToolCommand.UpdateFaultMenu2 || response.Data.Length < 6)
        return false;

      status = response.Data[1];

      // Bytes 2 to 3 and 4 to 5 are read as 16-bit integers, in the same byte order as the masks,
      // and passed to the reference factory. The reference is created before the status is
      // checked.
      index = referenceFactory.CreateHmiMtrReference(EndianBitConverter.ReadInt16(response.Data, 2, false), EndianBitConverter.ReadInt16(response.Data, 4, false));

      return !HandleErrorCode(status, "UpdateFaultMenu");
    }

    // Private types

    private enum ToolCommand
    {
      OpenInterface = 1,
      CloseInterface = 2,
      WriteProcessData2 = 3,
      ReadProcessData2 = 4,
      UpdateFaultMenu2 = 5,
      ClearFaultHistory2 = 6
    }
  }
}
