/*
 * Adapts a firmware flash service to a memory connection: reads and writes go to the service with
 * a memory id fixed at construction, and the caller's buffer is checked against the requested
 * length first. Open and Close do nothing, and Sign is passed straight through.
 */
using System;
namespace App
{
    internal class MbootMemoryConnection : GARDEZO.Core.Transport.Mboot.Protocol.IMemoryConnection
    {
        readonly GARDEZO.Core.Transport.Mboot.IMbootFirmwareFlashService flashService;
        readonly byte memoryId;
        /// <summary>
        /// Uses memory id 0xFF when none is given.
        /// </summary>
        public MbootMemoryConnection(GARDEZO.Core.Transport.Mboot.IMbootFirmwareFlashService flashService)
                : this(flashService, 0xFF)
        {
        }
        public MbootMemoryConnection(
            GARDEZO.Core.Transport.Mboot.IMbootFirmwareFlashService flashService
          , byte memoryId
          )
        {
            this.flashService = flashService;
            this.memoryId = memoryId;
        }
        public void Open()
        {
            //nothing to do
        }
        public void Close()
        {
            //notting to do
        }
        public void Read(uint address, uint length, byte[] data)
        {
            if (data.Length < length)
            {
                throw new Exception(EncodedStrings.DecodeString(18513));
            }

            byte[] readData;

            flashService.Read(memoryId, address, length, out readData);
            // Only the first length bytes of data are overwritten; for length 4 and a 16-byte
            // buffer, data[4..15] keep their old values.
            Array.Copy(readData, data, length);
        }
        public void Write(uint address, uint length, byte[] data)
        {
            if (data.Length < length)
            {
                throw new Exception(EncodedStrings.DecodeString(18513));
            }

            // Passes the whole caller array along with length.
            flashService.Write(memoryId, address, length, data);
        }
        public bool Sign(uint dataAddress, uint dataLength, uint macAddress)
        {
            // Unlike Read and Write, this call carries no memory id.
            return flashService.Sign(dataAddress, dataLength, macAddress);
        }
    }
}
