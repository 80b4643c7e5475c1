/*
 * Splits an HmiProtocolMessage into framed byte packets for sending, and on receipt pulls frames
 * out of a byte stream, classifies them and rebuilds a message from a list of frames. A data frame
 * is 0x10 0x02, a two-byte header, the escaped payload, then 0x10 with 0x17 (more frames follow)
 * or 0x03 (last frame), then a checksum over the unescaped header and payload. Escape doubles each
 * 0x10 after the header and Unescape collapses the pairs again. A two-bit counter, advanced by
 * Fragment and BuildWriteRequest, is ORed into the first header byte while sequencing is enabled.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;

namespace App
{
    class MessageFramer
    {
        /// <summary>
        /// Largest number of data bytes carried by one frame; Fragment divides by it, so it must be
        /// nonzero.
        /// </summary>
        private UInt32 chunkSize;
        /// <summary>
        /// Cycles 0..3 and persists across calls, so consecutive frames from Fragment and
        /// BuildWriteRequest get consecutive numbers even across messages.
        /// </summary>
        private byte sequenceNumber=0;
        private bool sequencingEnabled=true;



        public MessageFramer(UInt32 size)
        {
            chunkSize = size;

        }

        public IList<byte[]> Fragment(HmiProtocolMessage message)
        {
            IList<byte[]> frames=new List<byte[]>();
            // The enum value cast to a byte becomes the first header byte of the first frame; any
            // message type not listed keeps Unrestricted.
            AccessLevel3 accessLevel=AccessLevel3.Unrestricted;
            switch (message.Type)
            {
                case MessageType.WRITE:
                    accessLevel=AccessLevel3.Public;
                    break;
                case MessageType.WRITE_WITH_ANSWER:
                    accessLevel=AccessLevel3.Protected;
                    break;
                case MessageType.READ:
                    accessLevel=AccessLevel3.Internal;
                    break;
                case MessageType.ANSWER:
                    accessLevel=AccessLevel3.Private;
                    break;
            }
            // Integer division gives the number of full chunks; Convert.ToByte throws if more than
            // 255 are needed. Example: 25 bytes with chunk size 10 gives 2 here.
            Byte packets = Convert.ToByte(message.Data.Length / chunkSize);   //кол-во пакетов, на которое придется разбить посылку
            if (packets == 0)
                packets = 1;
            // Adds one frame for a trailing partial chunk: for 25 bytes and chunk 10, 2*10 < 25
            // and 25 % 20 = 5, so 3 frames; for exactly 30 bytes it stays 3. An empty payload
            // still yields one frame carrying only the header.
            if (packets*chunkSize < message.Data.Length)
            {
                if (message.Data.Length%(packets*chunkSize) != 0)
                {
                    packets++; //если полностью не делится на пакеты, то еще 1 пакет
                }
            }

            // Every frame except the last carries exactly chunkSize data bytes; the last takes the
            // remainder and a different end marker.
            for (byte i = 1; i <= packets; i++)
            {
                if (i!=packets)
                {
                    Byte[] temp = new Byte[chunkSize+2];
                    // Only the first frame holds the access byte and object; later frames put 0
                    // and their index (1, 2, ...), which ExtractFrame and Reassemble read back
                    // from the same position.
                    if (i == 1)
                    {
                        temp[0] = (byte) accessLevel;
                        temp[1] = message.Object;
                    }
                    else
                    {
                        temp[0] = 0;
                        temp[1] = Convert.ToByte(i - 1);
                        
                    }
                    Array.Copy(message.Data, ( Int32 )((i - 1)*(temp.Length - 2)), temp, 2, temp.Length - 2);
                    // Sequencing must come before the checksum so the checksum covers the final
                    // header byte, and before escaping so the header bytes are never doubled.
                    ApplySequence(ref temp);
                    Byte bscc=Checksum.Compute(temp);
                    temp=Escape(temp);
                    // Five extra bytes: the two-byte start marker, the two-byte end marker and the
                    // checksum.
                    Byte[] result=new Byte[temp.Length+5];
                    Array.Copy(temp, 0, result, 2, temp.Length);

                    result[0] = 0x10;
                    result[1] = 0x02;
                    result[result.Length - 3] = 0x10;
                    // 0x17 marks a frame that is followed by more frames of the same message.
                    result[result.Length - 2] = 0x17;
                    result[result.Length - 1] = bscc;
                    frames.Add(result);

                }
                else
                {
                    // Remainder size plus two header bytes; for 25 bytes and chunk 10, 25 - 2*10 +
                    // 2 = 7.
                    Byte[] temp = new Byte[message.Data.Length-((packets-1)*chunkSize)+2];
                    if (i == 1)
                    {
                        temp[0] = (byte)accessLevel;
                        temp[1] = message.Object;
                    }
                    else
                    {
                        temp[0] = 0;
                        temp[1] = Convert.ToByte(i - 1);

                    }
                    Array.Copy(message.Data, ( Int32 )((i - 1)*chunkSize), temp, 2, temp.Length-2);
                    ApplySequence(ref temp);
                    Byte bscc = Checksum.Compute(temp);
                    temp = Escape(temp);
                    Byte[] result = new Byte[temp.Length + 5];
                    Array.Copy(temp, 0, result, 2, temp.Length);

                    result[0] = 0x10;
                    result[1] = 0x02;
                    result[result.Length - 3] = 0x10;
                    // 0x03 marks the final frame; a single-frame message gets only this marker.
                    result[result.Length - 2] = 0x03;
                    result[result.Length - 1] = bscc;
                    frames.Add(result);
                }
            }
            return frames;
        }

        /// <summary>
        /// Expects at least two bytes, and at least four when the second is 0x02. A 0x02 frame with
        /// a 0x80 high nibble and a zero second header byte is judged only by length: 7 bytes
        /// matches BuildStatusRequest's shape and 8 bytes BuildWriteRequest's. Any other 0x02 frame
        /// is judged by its end marker.
        /// </summary>
        public static AlarmKind ClassifyFrame(Byte[] frame)
        {
            if (frame[0] != 0x10)
                return AlarmKind.None;
            switch (frame[1])
            {
                case 0x02:
                {
                    if ((frame[2]&0xf0) == 0x80 && frame[3] == 0)
                    {
                        switch (frame.Length)
                        {
                            case 7:
                                return AlarmKind.Overcurrent;
                            case 8:
                                return AlarmKind.Undervoltage;
                        }
                    }
                    else
                    {
                        switch (frame[frame.Length -2])
                        {
                            case 0x03:
                                return AlarmKind.SensorFault;
                            case 0x17:
                                return AlarmKind.Disconnect;
                        }
                    }
                }
                    break;
                case 0x06:
                {
                    return AlarmKind.Overheat;
                }
                case 0x15:
                {
                    return AlarmKind.Overvoltage;
                }
                    
            }
            return AlarmKind.None;
        }

        /// <summary>
        /// Returns Greater with a frame removed from the front of the buffer, Equal when more bytes
        /// are needed, and Less when bytes were discarded without finding a frame. The buffer is
        /// consumed in place.
        /// </summary>
        public OrderResult ExtractFrame(ref List<Byte> buffer, out Byte[] frame)
        {
            frame = null;
            if (buffer  .Count < 2)
                return OrderResult.Equal;
            while (buffer[0] != 0x10)
            {
                // Remove drops the first element equal to buffer[0], which is the element at index
                // 0, so this discards leading bytes until a 0x10 start byte.
                buffer.Remove(buffer[0]); 
                if (buffer.Count == 0) //не можем набрать 2 нужных байта
                    return OrderResult.Less;
            }
            if (buffer.Count<2)
                return OrderResult.Equal;
            // Acknowledge and negative-acknowledge frames are only two bytes, so they are taken
            // before the seven-byte minimum is required.
            if (buffer[1] == 0x06 || buffer[1] == 0x15)
            {
                frame = new byte[2] ;
                for (int i = 0; i < 2; i++)
                {
                    frame[i] = buffer[ i ];
                }
                for (int i = 0; i < 2; i++)
                {
                    buffer.Remove(buffer[0]); 
                }
                return OrderResult.Greater;
            }
            // Seven bytes is the smallest data frame: start marker, two header bytes, end marker
            // and checksum.
            if (buffer.Count < 7)
                return OrderResult.Equal;
            Boolean escaped=false;
            if (buffer[1] == 0x02)
            {
                int frameLength = 0;
                // Scanning starts after the unescaped header bytes, so a 0x10 there is not
                // counted. escaped flips on every 0x10 and is never reset, so doubled data bytes
                // cancel out and only the single 0x10 of the end marker leaves it true. Example:
                // 10 02 80 00 10 03 cs finds 0x03 at 5 with escaped true, giving length 7.
                for (int i = 4; i < buffer.Count; i++)
                {
                    if (buffer[i] == 0x10)
                        escaped = !escaped;
                    if (buffer[i] == 0x03 || buffer[i] == 0x17)
                        if (escaped)
                        {
                            // The checksum byte after the end marker must already be buffered;
                            // otherwise scanning goes on and ends with Equal so the caller can
                            // wait for more bytes.
                            if (buffer.Count >= i + 2)
                            {
                                frameLength = i + 2;
                                frame = new byte[frameLength];
                                for (int j = 0; j < frameLength; j++)
                                {
                                    frame[j] = buffer[j];
                                }
                                for (int j = 0; j < frameLength; j++)
                                {
                                    buffer.Remove(buffer[0]);
                                }
                                frame = Unescape(frame);
                                return OrderResult.Greater;
                            }
                        }
                }
                return OrderResult.Equal;
            }
            else
            {
                // Any other second byte is not a known frame type, so the 0x10 and that byte are
                // dropped and scanning resumes on the next call.
                for (int j = 0; j < 2; j++)
                {
                    buffer.Remove(buffer[0]);
                }
                return OrderResult.Less;
            }
        }

        /// <summary>
        /// Takes frames as ExtractFrame returns them, still carrying markers, header and checksum
        /// (7 bytes of overhead each). The list is cleared on every return, so the caller's frames
        /// are consumed. Returns null on a frame under 7 bytes, null entries or too few accepted
        /// frames.
        /// </summary>
        public static HmiProtocolMessage Reassemble(List<Byte[]> packets, GARDEZO.Core.Common.Logger.ILogger logger)
        {
            HmiProtocolMessage message=new HmiProtocolMessage();
            UInt32 totalLength=0, expectedIndex=0, offset=0;
            for (int i = 0; i < packets.Count; i++)
            {
                if (packets[i] == null || packets[i].Length < 7)
                {
                    packets.Clear();
                    return null;
                }
                totalLength +=(UInt32) (packets[i].Length-7);
            }
            byte[] data=new byte[totalLength];
            int remainingPackets = 1;
            if (packets.Count > 1)
            {
                // The last frame's index byte plus one is the frame count: indices 1 and 2 after
                // the first frame give 3.
                remainingPackets = (packets[packets.Count - 1][3] + 1);
            }

            int totalPackets = remainingPackets;

            foreach (byte[] packet in packets)
            {
                if (expectedIndex == 0)
                {
                    // Masking with 0xf0 removes the sequence flag and counter that ApplySequence
                    // puts in the low bits; an unmatched nibble leaves Type at its default.
                    switch ((byte)(packet[2] & 0xf0))
                    {
                        case 0x80:
                            message.Type = MessageType.WRITE;
                            break;
                        case 0xa0:
                            message.Type = MessageType.WRITE_WITH_ANSWER;
                            break;
                        case 0x40:
                            message.Type = MessageType.READ;
                            break;
                        case 0xc0:
                            message.Type=MessageType.ANSWER;
                            break;
                    }
                    message.Object = packet[3];
                }
                else {
                    // A frame out of order is logged and skipped; data was sized from all frames,
                    // so its bytes are left zero at the end.
                    if (packet[3] != expectedIndex)
                    {

                        logger.Warning(String.Format(EncodedStrings.DecodeString(2893), packet[3], expectedIndex,totalPackets,packets.Count));
                        continue;
                    }

                }
                // Copies only the payload, between the two header bytes and the trailing end
                // marker and checksum.
                for (int i = 4; i < packet.Length - 3; i++)
                {
                    data[offset++] = packet[i];
                }
                expectedIndex++;
                remainingPackets--;
                
                if (remainingPackets == 0)
                {
                    message.Data = data;
                    break;
                }
            }
            if (remainingPackets!=0)
            {
                logger.Warning(EncodedStrings.DecodeString(3091));
                packets.Clear();
                return null;
            }
            packets.Clear();
            return message;
        }

        private static Byte[] Escape(Byte[] source)
        {
            UInt32 count=0;
            // Counting starts at index 2 so the two header bytes are never doubled, matching
            // ExtractFrame and Unescape, which skip them.
            for (int i = 2; i < source.Length; i++)
                if (source[i] == 0x10)
                    count++;
            if (count == 0)
                return source;
            Byte[] result = new Byte[source.Length + count];
            UInt32 index = 0;
            for (int i = 0; i < source.Length; i++)
            {
                result[index++] = source[i];
                if (source[i] == 0x10 && i > 1)
                    result[index++] = source[i];
            }
            return result;

        }

        /// <summary>
        /// Works on a whole received frame: only bytes between the header and the final three are
        /// unescaped. If the 0x10 bytes there do not form pairs and writing runs past the result,
        /// the frame is returned unchanged.
        /// </summary>
        private byte[] Unescape(Byte[] source)
        {
            UInt32 count = 0;
            for (int i = 4; i < source.Length - 3; i++)
                if (source[i] == 0x10)
                    count++;
            if (count != 0)
            {
                // Each escaped 0x10 was sent twice, so half the count is the number of bytes to
                // drop.
                count /= 2;
                byte[] result = new Byte[source.Length - count];
                Byte previous = 0;
                UInt32 index = 0;
                try
                {
                    for (int i = 0; i < source.Length; i++)
                    {
                        result[index++] = source[i];
                        if (i >= 4 && i < source.Length - 3)
                            if (source[i] == 0x10 && previous == 0x10)
                            {
                                        index--;
                                        previous = 0;
                            }
                            else
                            {
                                previous = source[i];
                            }
                        
                    }
                    return result;

                }
                catch (Exception)
                {
                    return source;
                }
                
                
                   
            }
            return source;
        }
        public static Byte[] CreateAckBytes()
        {
            return new Byte[2]{0x10, 0x06};
        }
        public static Byte[] CreateNackBytes()
        {
            return new Byte[2] { 0x10, 0x15 };
        }

        /// <summary>
        /// Builds an eight-byte write frame with no data. It uses a sequence number, so each call
        /// advances the shared counter, and the checksum covers the payload after sequencing.
        /// </summary>
        public Byte[] BuildWriteRequest()
        {
            byte[] payload=new Byte[3];
            byte[] frame=new byte[8];
            payload[0] = 0x80;
            payload[1] = 0x0;
            payload[2] = 0x0;
            ApplySequence(ref payload);
            frame[0] = 0x10;
            frame[1] = 0x02;
            frame[2] = payload[0];
            frame[3] = payload[1];
            frame[4] = payload[2];
            frame[5] = 0x10;
            frame[6] = 0x03;
            frame[7] = Checksum.Compute(payload);

            return frame;
        }

        /// <summary>
        /// Builds a fixed seven-byte frame without sequencing, so the counter is untouched; the
        /// checksum covers the same two bytes placed in the header.
        /// </summary>
        public Byte[] BuildStatusRequest()
        {
            byte[] payload=new Byte[2];
            byte[] frame=new byte[7];
            payload[0] = 0x80;
            payload[1] = 0x0;
            frame[0] = 0x10;
            frame[1] = 0x02;
            frame[2] = 0x80;
            frame[3] = 0x00;
            frame[4] = 0x10;
            frame[5] = 0x03;
            frame[6] = Checksum.Compute(payload);

            return frame ;
        }

        private void IncrementSequence()
        {
           
            // Wraps after 3, so numbers run 0, 1, 2, 3, 0 and fit in the two low bits.
            sequenceNumber++;
            if (sequenceNumber >= 4)
                sequenceNumber = 0;
        }
        private void DecrementSequence()
        {
            sequenceNumber--;
            if (sequenceNumber < 0)
                sequenceNumber = 3;
        }
        private void ApplySequence(ref byte[] packet)
        {
            if (sequencingEnabled)
            {
                // The flag bit 0x04 and the two-bit number (bits 0-1) stay in the low nibble,
                // which Reassemble masks off when reading the type. Example: 0x80 with counter 2
                // becomes 0x86.
                packet[0] |= 0x04; //установлен бит наличия последовательного номера
                packet[0] |= sequenceNumber; //последовательный номер пакета
                IncrementSequence(); //увеличение счетчика последовательного номера
            }
            

        }

        /// <summary>
        /// When false, ApplySequence leaves headers unchanged and the counter stops advancing.
        /// </summary>
        public Boolean SequencingEnabled
        {
            get
            {
                return sequencingEnabled;
            }
            set
            {
                sequencingEnabled = value;
            }
        }
        /// <summary>
        /// Takes effect on the next Fragment call; frames already built keep their size.
        /// </summary>
        public UInt32 ChunkSize
        {
            get {
                return chunkSize;
            }
            set {
                chunkSize = value;
            }
        }
    }
}
