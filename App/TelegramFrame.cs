/*
 * Adds function code handling, address class decoding and checksum computation on top of the base
 * header. The function code is read back through DataWord but written as one byte at offset + 3,
 * so only codes up to 255 can be set. The address class is the high bits of the same data word,
 * with the shift chosen by protocol version. The checksum is a CRC taken over a slice of the
 * payload that starts at the frame offset.
 */
using System;

namespace App
{
    public class TelegramFrame : TelegramHeader
    {
        public enum AddressClass2 : byte
        {
            Standard = 0,
            Extended = 1,
            Broadcast = 2,
            Reserved = 4,
        }

        public enum FunctionCode : ushort
        {
            DPV1BaseModeParameterAccess = 0,
            DPV0PPOType1 = 33,
            DPV0PPOType2 = 34,
            DPV0PPOType3 = 35,
            DPV0PPOType4 = 36,
            DPV0PPOType5 = 37,
            DPV0PPOType6 = 38,
            DPV0PPOType7 = 39,
            DPV0PPOType8 = 40,
            DPV0PPOType9 = 41,
            DPV0PPOType20 = 42,
            TransferRequest = 64,
            ReplyToTransferRequest = 65,
            FileTelegram = 66,
            ReplyToFileTelegram = 67,
            FileRequest = 68,
            Nack = 69,
            ReadParameter = 128,
            WriteParameter = 129,
            PingParameter = 130,
        }

        public TelegramFrame(byte[] dataBlock, int byteOffset = 0, bool paddingBit = false)
            : base(dataBlock, byteOffset, paddingBit)
        {
        }

        public AddressClass2 AddressClass
        {
            get
            {
                ushort dataWord = DataWord;
                int fdaOut;
                // Protocol version 2 places the class at bit 13, and other versions at bit 5. For
                // example, DataWord 0x2000 under version 2 gives 0x2000 >> 13 = 1 (Extended), and
                // 0x0040 under another version gives 0x40 >> 5 = 2 (Broadcast).
                if (ProtocolVersion != 2)
                {
                    fdaOut = 5;
                }
                else
                {
                    fdaOut = 13;
                }
                return (AddressClass2)(byte)(dataWord >> fdaOut);
            }
        }

        public FunctionCode Function
        {
            get
            {
                return (FunctionCode)DataWord;
            }
            set
            {
                // The value is written as a single byte, so any code above 255 is rejected instead
                // of being cut to its low byte.
                if ((ushort)value > 255)
                {
                    throw new NotImplementedException(EncodedStrings.DecodeString(75716));
                }
                payload[offset + 3] = (byte)(ushort)value;
            }
        }

        protected override byte ComputeChecksum()
        {
            // The CRC covers PayloadLength + 3 bytes from the frame offset, so it includes the
            // leading header bytes along with the payload.
            return CrcCalculator.Calculate(EndianBitConverter.GetSubArray(payload, offset, PayloadLength + 3));
        }
    }
}
