using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.Mboot.Protocol;
using GARDEZO.Communication.Mboot.Transport.Utils;

namespace App
{
    public class FrameParser
    {
        #region Fields

        private readonly ScriptCommandLoader protocolDefinition;

        private readonly ILogger logger;

        private bool crcUsed;

        private readonly MbootTypeConverter _converter = new MbootTypeConverter();

        #endregion

        #region Constructors

        public FrameParser(ScriptCommandLoader protocolDefinition, ILogger logger)
        {
            this.protocolDefinition = protocolDefinition;
            this.logger = logger;
        }

        #endregion


        #region Parsing functions

        /// <summary>
        /// Looks for a bootloader frame or a null frame in the buffer and removes it.
        /// 16 followed by 22 - bootloader was just started
        /// 16 followed by 18 - confirmation of entering bootloader (buffer is cleared)
        /// </summary>
        /// <returns>Kind of the frame found, NoFrame otherwise.</returns>
        public FrameKind ExtractFrameKind(List<byte> buffer)
        {
            lock (buffer)
            {
                // Drops leading bytes until the first 16; an all-garbage buffer is emptied and
                // reports NoFrame.
                while (buffer.Count > 0 && buffer[0] != 16)
                {
                    buffer.Remove(buffer[0]);
                    if (buffer.Count == 0)
                        return FrameKind.NoFrame;
                }

                // Tracks the previous byte so a pair (16, x) is seen across the loop; starting at
                // 0 means index 0 never pairs with anything earlier.
                byte tmpVal = 0;
                int bufferLength = buffer.Count;
                FrameKind status = FrameKind.NoFrame;
                for (int i = 0; i < bufferLength; i++)
                {
                    if (tmpVal == 16)
                    {
                        if (buffer[i] == 22) // start of boot loader
                        {
                            status = FrameKind.BootLoaderStartUpFrame;
                            // The pair starts one byte before i, since tmpVal held buffer[i - 1];
                            // only those two bytes are removed, the rest stays for later parsing.
                            buffer.RemoveRange(i - 1, 2);
                            break;
                        }
                        if (buffer[i] == 18) // confirmation of booting
                        {
                            buffer.RemoveRange(i - 1, 2);
                            // After the confirmation pair everything still buffered is discarded,
                            // so bytes that arrived before it are never parsed.
                            buffer.Clear();
                            return FrameKind.EnteredBootLoaderConfirmationFrame;
                        }
                    }
                    tmpVal = buffer[i];
                }
                if (status != FrameKind.NoFrame)
                    return status;

                // A null frame pattern is seven bytes long, so i marks one past its last byte; i
                // equal to bufferLength checks the window ending at the buffer's end.
                for (int i = 7; i <= bufferLength; i++)
                {
                    if (buffer[i - 7] != 16) continue;
                    if (buffer[i - 6] != 2) continue;
                    // Only the top bit of the third byte is tested; the lower seven bits may take
                    // any value.
                    if ((buffer[i - 5] & 0x80) == 0) continue;	// final duplex bit (8 bit) must be on
                    if (buffer[i - 4] != 0) continue;
                    if (buffer[i - 3] != 0 && buffer[i - 3] != 16) continue;
                    if (buffer[i - 2] != 16 && buffer[i - 2] != 3) continue;

                    // When the sixth byte is 3 the frame ends there, giving the seven-byte HMINX
                    // form.
                    if (buffer[i - 2] == 3) // this is HMINX NULL
                    {
                        buffer.RemoveRange(i - 7, 7);
                        return FrameKind.HMINXNull;
                    }

                    // The HMIM form is eight bytes and needs one more byte past the window, so it
                    // is reported only once that byte has arrived; until then NoFrame is returned
                    // and the bytes stay.
                    if (buffer[i - 1] == 3 && (bufferLength - i) > 0) // this is HMIM NULL
                    {
                        buffer.RemoveRange(i - 7, 8);
                        return FrameKind.HMIMNull;
                    }
                }
                return FrameKind.NoFrame;
            }
        }

        /// <summary>
        /// 
        ///This method returns following values:
        //  1 - everything ok, frame has been given to the ref parameter
        //  0 - incomplete data, will be possible to read the frame when data are complete
        //  -1 - no start bit in buffer
        //  -2 - checksum of data is not right (frame is removed out of the buffer)
        /// </summary>

        public int TryReadTransportFrame(List<byte> buffer, ref ITransportFrame returnedFrame)
        {
            // Exit if we don't have start bit at beginning
            while (buffer.Count > 0)
            {
                // 80 and 69 are the only accepted start bytes; anything before them is dropped.
                if (buffer[0] == 80) break;
                if (buffer[0] == 69) break;

                buffer.Remove(buffer[0]);
                if (buffer.Count == 0)
                    return -1;
            }

            // we do not have minimal count of transport frame members in requested buffer
            if (buffer.Count < 5)
                return 0;

            // creating frame from data transport level
            int i = 0;
            // Layout: start byte, category, 16-bit big-endian data length, data, one checksum
            // byte; the 5 counts everything but the data.
            byte startBit = buffer[i++];
            byte frameCategory = buffer[i++];
            // Example: length bytes 0x01, 0x02 give 258 data bytes, so 263 bytes must be buffered.
            ushort transportFrameDataLength = (ushort)(buffer[i++] << 8);
            transportFrameDataLength += buffer[i++];


            // we do not have minimal count of transport frame members in requested buffer
            if (buffer.Count < transportFrameDataLength + 5)
                return 0;

            // getting data
            byte[] data = new byte[transportFrameDataLength];
            for (int j = 0; j < transportFrameDataLength; j++)
            {
                data[j] = buffer[i++];
            }

            // getting checksum
            byte receivedTransportFrameChecksum = buffer[i];

            // creating object
            returnedFrame = new TransportFrame(startBit, frameCategory, data);

            // Removing the frame from the input buffer
            for (int j = 0; j < transportFrameDataLength + 5; j++)
            {
                // The frame is removed before the checksum test, so a bad frame is still consumed
                // and the next call starts after it.
                buffer.Remove(buffer[0]);
            }

            // Checksum check
            if (receivedTransportFrameChecksum != returnedFrame.Checksum)
                return -2 /* Incorrect Checksum */;

            return 1; // Just everything ok!
        }

        /// <summary>
        /// Get protocol frame type
        /// </summary>
        /// <returns>Protocol frame type
        /// </returns>
        public byte GetFrameType(byte[] buffer)
        {
            return buffer[0];
        }

        /// <summary>
        /// 
        ///This method returns following values:
        //  1 - everything ok, frame has been given to the ref parameter
        //  -1 - incorrect length
        // -2 - checksum of data is not right
        /// </summary>
        /// <returns></returns>

        public int TryReadDataFrame(byte[] buffer, ref IDataFrame frame)
        {

            // Minimum is id, category, 4-byte address, 2-byte length and 2-byte checksum; the 3 +
            // 3 + 1 + 2 + 1 grouping still sums to 10.
            if (buffer.Length < 3 + 3 + 1 + 2 + 1)
                return -1 /* Incorrect length */;

            uint i = 0;

            byte dataHolderId = buffer[i++];
            byte dataHolderCategory = buffer[i++];
            // The address is big-endian: bytes 0x00 0x01 0x02 0x03 give 0x00010203.
            uint address = (uint)(buffer[i++] << 24);
            address += (uint)(buffer[i++] << 16);
            address += (uint)(buffer[i++] << 8);
            address += buffer[i++];

            ushort dataLength = (ushort)(buffer[i++] << 8);
            dataLength += buffer[i++];

            // Two bytes after the data are reserved for the checksum; extra trailing bytes beyond
            // those are ignored.
            if (dataLength > (buffer.Length - i - 2)) return -1; // data length exceeds available data

            byte[] data = new byte[dataLength];

            for (int j = 0; j < dataLength; j++)
            {
                data[j] = buffer[i++];
            }

            // The checksum is a big-endian 16-bit value following the data.
            ushort checksum = (ushort)((buffer[i++] << 8) + buffer[i]);

            // The id byte read above is not passed on; only category, address and data take part
            // in the frame and its checksum.
            frame = new DataFrame(dataHolderCategory, address, data, false);

            if (checksum != frame.Checksum)
                return -2;  // incorrect checksum

            return 1; // Just everything ok!
        }

        public int TryReadCommandFrame(byte[] buffer, ref ICommandFrame returnedFrame)
        {
            // Minimum is id, 2-byte command, 1-byte length and 2-byte checksum, six bytes in all.
            if (buffer.Length < 3 + 2 + 1) return -1; // Incorrect length

            uint i = 0;
            byte dataHolderId = buffer[i++];
            ushort command = (ushort)(buffer[i++] << 8);
            command += buffer[i++];
            byte commandLength = buffer[i++];

            if (commandLength > (buffer.Length - i - 2)) return -1; // command length exceeds available data

            byte[] data = new byte[commandLength];

            for (int j = 0; j < commandLength; j++)
            {
                data[j] = buffer[i++];
            }

            ushort checksum = (ushort)((buffer[i++] << 8) + buffer[i]);

            returnedFrame = new CommandFrame(command, data, false, logger);

            // The checksum bytes are always read, but they are only compared when CRCUsed is set;
            // otherwise any value passes.
            if (CRCUsed)
            {
                if (checksum != returnedFrame.Checksum)
                    return -2;  // incorrect checksum
            }
                
            return 1; // Just everything ok!
        }
        
        /// <summary>
        /// Gets the script command out of the existing command frame.
        /// </summary>
        /// <param name="commandFrame">Command frame containing command and data.</param>
        /// <param name="scriptCommand">Script command containing command and parameters.</param>
        /// <returns>Error code.</returns>
        public int TryParseScriptCommand(ICommandFrame commandFrame, ref IScriptCommandFrame scriptCommand)
        {
            try
            {
                // A command value not known to the definition is reported as -3 rather than
                // thrown.
                scriptCommand = protocolDefinition.FindCommandByValue(commandFrame.Command);
            }
            catch (Exception)
            {
                return -3;// unknown command
            }
            ushort index = 0;
            foreach (ICommandParameter param in scriptCommand.Parameters)
            {
                // Offset may hold a fraction: its integer part is the byte index and, for bool
                // parameters, the first decimal digit is the bit number.
                index = Convert.ToUInt16(Math.Floor(param.Offset));
                // Text parameters skip the length check because their length is found by scanning;
                // for the rest, the first parameter that does not fit stops parsing and all later
                // ones keep their previous values.
                if ((param.IECType != 16)
                    && ((index + param.Length) > commandFrame.Data.Length))
                {
                    break;
                }
                switch (param.IECType)
                {
                    case 1: //bool
                        // Example: Offset 3.5 reads bit 5 (mask 0x20) of data byte 3.
                        byte bitMask = (byte)((param.Offset * 10) % 10);
                        bitMask = (byte)(1 << bitMask);
                        if ((commandFrame.Data[index] & bitMask) > 0)
                        {
                            param.Value = 1;
                        }
                        else
                        {
                            param.Value = 0;
                        }
                        break;
                    case 0: //byte[]
                        // A zero length means the byte array takes every remaining byte of the
                        // data.
                        if (param.Length == 0)
                        {
                            byte[] arr = new byte[commandFrame.Data.Length - index];
                            for (int i = 0; i < arr.Length; i++)
                            {
                                arr[i] = commandFrame.Data[index++];
                            }
                            param.Value = arr;
                        }
                        else
                        {
                            byte[] arr = new byte[param.Length];
                            for (int i = 0; i < arr.Length; i++)
                            {
                                arr[i] = commandFrame.Data[index++];
                            }
                            param.Value = arr;
                        }
                        break;
                    case 16: //text
                        string param1 = string.Empty;
                        int cmdApp_textLength = 0;
                        int bkup = index;
                        // Text runs until a zero byte or the data end; the terminator is not
                        // copied and index is not moved past it.
                        for (int i = bkup; i < commandFrame.Data.Length; i++)
                        {
                            if (commandFrame.Data[i] == 0x00)
                            {
                                break;
                            }
                            cmdApp_textLength++;
                        }
                        byte[] dataBuffer = new byte[cmdApp_textLength];
                        for (int i = 0; i < cmdApp_textLength; i++)
                        {
                            dataBuffer[i] = commandFrame.Data[index++];
                        }
                        _converter.DecodeBytesToString(dataBuffer, param.IECType, ref param1);
                        param.Value = param1;
                        break;
                    default:
                        byte[] switchedArray = new byte[param.Length];
                        string paramValue = string.Empty;
                        // Fixed-size values arrive big-endian and are reversed before decoding:
                        // data bytes 0x12 0x34 become {0x34, 0x12}.
                        for (int i = param.Length - 1; i >= 0; i--)
                        {
                            switchedArray[i] = commandFrame.Data[index++];
                        }
                        _converter.DecodeBytesToString(switchedArray, param.IECType, ref paramValue);
                        param.Value = paramValue;
                        break;
                }
            }
            return 1;
        }
        #endregion

        #region Enums
        public enum FrameKind
        {
            BootLoaderStartUpFrame,
            EnteredBootLoaderConfirmationFrame,
            HMIMNull,
            HMINXNull,
            NoFrame

        }

        #endregion

        #region Properties
        public bool CRCUsed
        {
            get { return crcUsed; }
            set { crcUsed = value; }
        }
        #endregion
    }
}
