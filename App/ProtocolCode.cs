/*
 * Declares a numbered code set and two device contracts: IBlockTransfer moves and checks memory
 * blocks by address and length, and IDeviceController resets a device, flushes it and exposes its
 * status.
 */
namespace App
{
    /// <summary>
    /// Codes fall into three groups, 1–7, 30–32 and 60–65; numbers in the gaps have no name.
    /// </summary>
    public enum ProtocolCode 
    {
        Value1 = 1,  
        Value2 = 2,  
        Value3 = 3,  
        Value4 = 4,  
        Value5 = 5,  
        Value6 = 6,
        Value7 = 7,
        Value30 = 30,
        Value31 = 31,
        Value32 = 32,
        Value60 = 60,
        Value61 = 61,
        Value62 = 62,
        Value63 = 63,
        Value64 = 64,
        Value65 = 65
    }
    public interface IBlockTransfer
    {
        void Open();
        void Close();
        void WriteBlock(uint address, 
                        uint length, 
                        byte[] data);
        void ReadBlock(uint address, 
                       uint length, 
                       byte[] data);
        bool Verify(uint startAddress, 
                    uint length, 
                    uint checksum);
    }
    public interface IDeviceController
    {
        void Reset();
        int Flush();
        IDataItem Status { get; }
    }
}
