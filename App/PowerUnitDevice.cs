/*
 * Exchanges request and reply messages with a power unit under access class 120, to read or write
 * one variable or to read a block of memory. Each request starts with a one-byte sequence number
 * from a per-instance counter, followed by a one-byte operation code. The reply is expected to
 * echo both values in its first two bytes. HandleError checks the echo and an 0xFF error marker,
 * and logs any status code it finds. Each public method returns false when HandleError reports a
 * problem and leaves its output array null.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
  public class PowerUnitDevice : ProtocolClientBase, IPowerUnitObject
  {
    // Private variables

    private const int accessClass = 120;

    /// <summary>
    /// Text logged for error status codes 0 to 6, indexed by the code.
    /// </summary>
    private static readonly string[] statusCodes = new string[]
    {
      EncodedStrings.DecodeString(58174),
      EncodedStrings.DecodeString(58185),
      EncodedStrings.DecodeString(58230),
      EncodedStrings.DecodeString(58257),
      EncodedStrings.DecodeString(58286),
      EncodedStrings.DecodeString(58325),
      EncodedStrings.DecodeString(58348)
    };

    // Constructor

    public PowerUnitDevice(ISyncDeviceProtocol protocol, ILogger logger)
       : base(protocol, logger, 0, 512)
    {
    }

    // Public methods

    public bool WritePowerData(IPMVReference reference, byte[] value, out sbyte status)
    {
      // The layout is sequence, operation, unit number, module and variable, with the value
      // written from offset 5; this leaves 8 bytes of room in the 13-byte buffer.
      byte[] data = new byte[13];
      status = 0;

      // Reading the property uses up a number, so it is read once and the same value is used in
      // the request and in the reply check.
      var sequenceNumber = sequenceGenerator;

      // Create request
      EndianBitConverter.WriteByte(data, 0, sequenceNumber, isLittleEndian);
      EndianBitConverter.WriteByte(data, 1, (byte)PowerOperation.WriteData, isLittleEndian);
      EndianBitConverter.WriteByte(data, 2, reference.PowerUnitNumber, isLittleEndian);

      EndianBitConverter.WriteByte(data, 3, reference.PowerUnitModule, isLittleEndian);
      EndianBitConverter.WriteByte(data, 4, reference.PowerUnitVariable, isLittleEndian);
      EndianBitConverter.WriteBytes(data, 5, value, 0, 0);

      // Send request and receive response
      IDeviceProtocolMessage response;

      protocol.SendWriteWithResponse(new DeviceProtocolMessage(accessClass, data, MessageType.ANSWER), out response);
      // HandleError returns true on failure, so a sequence mismatch, an error reply or a wrong
      // operation echo all make this method return false.
      if (HandleError(response.Data, sequenceNumber, (byte)PowerOperation.WriteData, EncodedStrings.DecodeString(58048), out status))
        return false;

      return true;
    }

    public bool ReadPowerData(IPMVReference reference, out byte[] value, out sbyte status)
    {
      byte[] data = new byte[5];
      value = null;
      status = 0;

      var sequenceNumber = sequenceGenerator;

      // Create request
      EndianBitConverter.WriteByte(data, 0, sequenceNumber, isLittleEndian);
      EndianBitConverter.WriteByte(data, 1, (byte)PowerOperation.ReadData, isLittleEndian);
      EndianBitConverter.WriteByte(data, 2, reference.PowerUnitNumber, isLittleEndian);

      EndianBitConverter.WriteByte(data, 3, reference.PowerUnitModule, isLittleEndian);
      EndianBitConverter.WriteByte(data, 4, reference.PowerUnitVariable, isLittleEndian);

      // Send request and receive response
      IDeviceProtocolMessage response;

      protocol.SendRead(new DeviceProtocolMessage(accessClass, data, MessageType.ANSWER), out response);
      if (HandleError(response.Data, sequenceNumber, (byte)PowerOperation.ReadData, EncodedStrings.DecodeString(58077), out status))
        return false;

      // The first two reply bytes are the echoed sequence and operation, and everything after them
      // is returned as the value.
      value = EndianBitConverter.GetSubArray(response.Data, 2, response.Data.Length - 2);
      return true;
    }

    public bool ReadPowerMemory(byte powerUnitId, int index, byte length, out byte[] value, out sbyte status)
    {
      byte[] data = new byte[11];
      value = null;
      status = 0;

      var sequenceNumber = sequenceGenerator;

      // Create request
      EndianBitConverter.WriteByte(data, 0, sequenceNumber, isLittleEndian);
      EndianBitConverter.WriteByte(data, 1, (byte)PowerOperation.ReadMemory, isLittleEndian);
      EndianBitConverter.WriteByte(data, 2, powerUnitId, isLittleEndian);

      EndianBitConverter.WriteByte(data, 3, (byte)52, isLittleEndian);
      EndianBitConverter.WriteByte(data, 4, (byte)14, isLittleEndian);

      // This byte holds bits 16 to 18 of index. For index 0x51234 it is 5, while offsets 7 to 10
      // still hold the whole index.
      EndianBitConverter.WriteByte(data, 5, (byte)((index >> 16) & 0x0007), isLittleEndian);
      EndianBitConverter.WriteByte(data, 6, length, isLittleEndian);
      // Writes 4 bytes at offsets 7 to 10, which fill the rest of the 11-byte buffer. This uses
      // the object's byte order.
      EndianBitConverter.WriteInt32(data, 7, index, isLittleEndian);

      // Send request and receive response
      IDeviceProtocolMessage response;

      protocol.SendRead(new DeviceProtocolMessage(accessClass, data, MessageType.ANSWER), out response);
      if (HandleError(response.Data, sequenceNumber, (byte)PowerOperation.ReadMemory, EncodedStrings.DecodeString(58104), out status))
        return false;

      // Copies everything after the two-byte header, whatever length was requested.
      value = new byte[response.Data.Length - 2];
      Buffer.BlockCopy(response.Data, 2, value, 0, value.Length);
      return true;
    }

    // Private methods

    private bool HandleError(byte[] data, byte sequenceNumber, byte expectedId, string requestName, out sbyte statusCode)
    {
      statusCode = 0;

      // A reply whose first byte does not match the request's sequence number counts as a failure,
      // and statusCode stays 0.
      if (data[0] != sequenceNumber)
        return true;

      // Check for error response
      if (data[1] == 0xFF)
      {
        // When byte 1 is 0xFF, the third byte is the signed error code that is returned through
        // statusCode.
        statusCode = EndianBitConverter.ToSByte(data, 2, isLittleEndian);

        logger.ErrorWithFormat("PM message error for id = {0} error = {1}", requestName, statusCode);
        // Only codes 0 to 6 have a text entry; negative or larger codes are logged by number
        // alone.
        if(statusCode >= 0 && statusCodes.Length > statusCode)
          logger.Error(statusCodes[statusCode]);
        return true;
      }

      else
        return data[1] != expectedId;
    }

    private byte sequenceGenerator
    {
      // Returns the current value and then increments it, so the first request uses 1.
      get { return sequence++; }
    }

    private byte sequence = 1;


    private enum PowerOperation
    {
      ReadData = 1,
      WriteData = 2,
      ReadMemory = 3,
    }
  }
}
