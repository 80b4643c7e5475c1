/*
 * Sends requests for the IVfsObject interface over a synchronous device protocol as messages with
 * code 0x04. Each reply is read as a 16-bit status in its first two bytes, where zero means
 * success. The byte order comes from the littleEndian constructor flag. SendRead repeats requests,
 * advancing the record's TransferBlock each time, and joins the block payloads.
 */
using System;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Transport.HMI;
namespace App {
public class VfsObjectClient : ProtocolCommandBase, IVfsObject {
public VfsObjectClient(ISyncDeviceProtocol deviceProtocol, GARDEZO.Core.Common.Logger.ILogger logger, bool littleEndian = false) : base(deviceProtocol, logger, littleEndian) {
}
/// <summary>
/// Returns false with status 0 when the reply has fewer than 2 bytes. Otherwise status is the reply
/// word, and the method returns true only when it is 0.
/// </summary>
public bool SendWrite(byte[] data, out ushort status) {
        status = 0;
        IDeviceProtocolMessage response;
        protocol.SendWriteWithResponse(new DeviceProtocolMessage(0x04, data, MessageType.ANSWER), out response, 0);
        if (response.Data.Length < 2) {
            return false;
        }
        status = EndianBitConverter.ReadUInt16(response.Data, 0, isLittleEndian);
        return status == 0; }
public bool SendCommand(VfsOperation operation, ushort poolNumber, out ushort status) {
        // Request layout: the operation code in bytes 0-1 and the pool number in bytes 2-3.
        byte[] request = new byte[4];
        status = 0;
        EndianBitConverter.WriteUInt16(request, 0, (ushort)operation, isLittleEndian);
        EndianBitConverter.WriteUInt16(request, 2, poolNumber, isLittleEndian);
        IDeviceProtocolMessage response;
        protocol.SendWriteWithResponse(new DeviceProtocolMessage(0x04, request, MessageType.ANSWER), out response, 0);
        if (response.Data.Length < 2) {
            return false;
        }
        status = EndianBitConverter.ReadUInt16(response.Data, 0, isLittleEndian);
        return status == 0; }
/// <summary>
/// A first reply that is short or has a nonzero status returns false. A successful first reply is
/// expected to carry at least 8 bytes, because its payload is taken from offset 8 onward.
/// </summary>
public bool SendRead(ref IVfsReadRecord record, out ushort status, out byte[] outputData) {
        outputData = null;
        status = 0;
        int blockCount = 1;
        while (status == 0) {
            IDeviceProtocolMessage response;
            protocol.SendRead(new DeviceProtocolMessage(0x04, record.Data, MessageType.ANSWER), out response, 0);
            if (blockCount == 1) {
                if (response.Data.Length < 2) {
                    return false;
                }
                status = EndianBitConverter.ReadUInt16(response.Data, 0, isLittleEndian);
                if (status != 0) {
                    return false;
                }
                outputData = new byte[response.Data.Length - 8];
                Array.Copy(response.Data, 8, outputData, 0, response.Data.Length - 8);
            } else {
                if (response.Data.Length < 2) {
                    break;
                }
                status = EndianBitConverter.ReadUInt16(response.Data, 0, isLittleEndian);
                if (status != 0) {
                    break;
                }
                if (outputData != null) {
                    int offset = outputData.Length;
                    Array.Resize(ref outputData, offset + response.Data.Length - 8);
                    Array.Copy(response.Data, 8, outputData, offset, response.Data.Length - 8);
                }
            }
            blockCount++;
            // The record object itself is changed, so the next request asks for the next block.
            // The ushort counter wraps after 65535.
            record.TransferBlock++;
        }
        return true;
    }
}
}
