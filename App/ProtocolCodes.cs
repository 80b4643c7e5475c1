/*
 * Maps command codes to display names and back, rejects a few command and status combinations,
 * fills in a fixed header, and supplies a two-queue buffer and byte-order helpers. ProtocolCodes
 * builds one lookup table on first use, and both name methods read it. Unknown names or codes fall
 * back to the WriteHeader entry instead of failing. DoubleBuffer hands out one SyncQueue as
 * current and the other as standby, and Swap exchanges the two roles. Each ByteOrderConverter
 * helper catches any exception and throws a new one whose message adds a prefix to the original
 * message.
 */
using System;
namespace App {
    public static class ProtocolCodes {
        /// <summary>
        /// Stays null until CodeNames is first read, then holds one name for each listed
        /// CommandCode3 member.
        /// </summary>
        private static System.Collections.Generic.Dictionary<CommandCode3, string> codeNames;
        private static System.Collections.Generic.Dictionary<CommandCode3, string> CodeNames {
            get {
                // The table is built once, on the first read, and the same instance is reused
                // after that. Any CommandCode3 value not added here is handled by the WriteHeader
                // fallbacks below.
                if (codeNames == null) { codeNames = new System.Collections.Generic.Dictionary<CommandCode3, string>(); codeNames.Add(CommandCode3.WriteHeader, EncodedStrings.DecodeString(6840)); codeNames.Add(CommandCode3.ReadText, EncodedStrings.DecodeString(76565)); codeNames.Add(CommandCode3.WriteValue, EncodedStrings.DecodeString(76576)); codeNames.Add(CommandCode3.ReadHeader, EncodedStrings.DecodeString(76587)); codeNames.Add(CommandCode3.ReadBlock, EncodedStrings.DecodeString(76600)); codeNames.Add(CommandCode3.WriteTable, EncodedStrings.DecodeString(76611)); codeNames.Add(CommandCode3.ReadTable, EncodedStrings.DecodeString(76622)); codeNames.Add(CommandCode3.ReadLimits, EncodedStrings.DecodeString(76633)); codeNames.Add(CommandCode3.WriteText, EncodedStrings.DecodeString(76644)); codeNames.Add(CommandCode3.WriteBlock, EncodedStrings.DecodeString(76655)); codeNames.Add(CommandCode3.ReadUnit, EncodedStrings.DecodeString(76666)); codeNames.Add(CommandCode3.ReadStatus, EncodedStrings.DecodeString(76677)); codeNames.Add(CommandCode3.WriteStatus, EncodedStrings.DecodeString(76688)); codeNames.Add(CommandCode3.ReadConfig, EncodedStrings.DecodeString(76699)); codeNames.Add(CommandCode3.WriteConfig, EncodedStrings.DecodeString(76710)); codeNames.Add(CommandCode3.ReadAlarm, EncodedStrings.DecodeString(76721)); codeNames.Add(CommandCode3.ClearAlarm, EncodedStrings.DecodeString(76732)); codeNames.Add(CommandCode3.ReadLog, EncodedStrings.DecodeString(76743)); codeNames.Add(CommandCode3.ClearLog, EncodedStrings.DecodeString(76754)); codeNames.Add(CommandCode3.ReadTime, EncodedStrings.DecodeString(76765)); codeNames.Add(CommandCode3.WriteUnit, EncodedStrings.DecodeString(76776)); codeNames.Add(CommandCode3.WriteLimits, EncodedStrings.DecodeString(76787)); codeNames.Add(CommandCode3.Reserved, EncodedStrings.DecodeString(76798)); codeNames.Add(CommandCode3.WriteTime, EncodedStrings.DecodeString(76809)); codeNames.Add(CommandCode3.ReadId, EncodedStrings.DecodeString(76820)); codeNames.Add(CommandCode3.WriteId, EncodedStrings.DecodeString(76831)); codeNames.Add(CommandCode3.Reboot, EncodedStrings.DecodeString(76852)); } return codeNames;
            }
        }
        /// <summary>
        /// Finds the key by scanning the table, because the dictionary maps code to name, not name
        /// to code. If two codes share a name, the first one the enumeration yields is returned.
        /// </summary>
        public static CommandCode3 FindCodeByName(string name) {
            if (CodeNames.ContainsValue(name)) {
                foreach (CommandCode3 code in CodeNames.Keys) {
                    if (CodeNames[code] == name) { return code; }
                }
            }
            // An unknown name, including one that differs only in case, comes back as WriteHeader.
            // Callers cannot tell this apart from a real WriteHeader match.
            return CommandCode3.WriteHeader;
        }
        /// <summary>
        /// Never throws for an unlisted code, because it returns the WriteHeader name instead.
        /// </summary>
        public static string GetCodeName(CommandCode3 code) {
            if (CodeNames.ContainsKey(code)) { return CodeNames[code]; }
            return CodeNames[CommandCode3.WriteHeader];
        }
        /// <summary>
        /// Returns false only when command is 80 and status is from 14000 up to 14998. For example,
        /// status 14500 with command 80 gives false, while status 14999 with command 80 gives true.
        /// </summary>
        public static bool IsAllowedCode(int status, int command) {
            if (status >= 14000) { if (status < 14999) { if (command == 80) { return false; } } }
            return true;
        }
        /// <summary>
        /// Only command 171 combined with status 430 or 431 is rejected. Every other pair,
        /// including command 171 with status 432, returns true.
        /// </summary>
        public static bool IsAllowedPair(int command, int status) { if (command == 171) { if (status == 430) { return false; } else if (status == 431) { return false; } } return true; }
        /// <summary>
        /// The range 430 to 500 includes both ends, so 430 and 500 return true and 429 or 501
        /// return false.
        /// </summary>
        public static bool IsExtendedRange(int status) { if (status >= 430) { if (status <= 500) { return true; } } return false; }
        /// <summary>
        /// Overwrites all three ref arguments. A count of 10 or more throws before any of them
        /// changes. For count 3, the result is command 171, status 441 and length 11, because the
        /// length is count plus 8.
        /// </summary>
        public static void BuildHeader(ref int command, ref int status, ref int length, byte count) { if (count >= (byte)10) { throw new System.Exception(EncodedStrings.DecodeString(76863) + count + EncodedStrings.DecodeString(76892)); } command = System.Convert.ToInt32((int)ProtocolCodes.CommandCode.Command171); status = System.Convert.ToInt32(441); length = System.Convert.ToInt32(count + 8); }
        /// <summary>
        /// Some names share a value, such as Code98 and Code98Alt. Those names compare equal, and
        /// converting either value to a string yields just one of its names.
        /// </summary>
        public enum StatusCode : int {
            Code0 = 0,
            Code1 = 1,
            Code2 = 2,
            Code3 = 3,
            Code4 = 4,
            Code5 = 5,
            Code6 = 6,
            Code9 = 9,
            Code10 = 10,
            Code11 = 11,
            Code12 = 12,
            Code13 = 13,
            Code14 = 14,
            Code15 = 15,
            Code16 = 16,
            Code17 = 17,
            Code18 = 18,
            Code19 = 19,
            Code20 = 20,
            Code25 = 25,
            Code70 = 70,
            Code79 = 79,
            Code80 = 80,
            Code84 = 84,
            Code90 = 90,
            Code91 = 91,
            Code98 = 98,
            Code98Alt = 98,
            Code99 = 99,
            Code100 = 100,
            Code100Alt = 100,
            Code199 = 199,
            Code430 = 430,
            Code431 = 431,
            Code432 = 432,
            Code440 = 440,
            Code500 = 500,
            Code550 = 550,
            Code950 = 950,
            Code1023 = 1023,
            Code1024 = 1024,
            Code1500 = 1500,
            Code3001 = 3001,
            Code3500 = 3500,
            Code3500Alt = 3500,
            Code14000 = 14000,
            Code20000 = 20000,
            Code30000 = 30000,
            Code40000 = 40000,
        }
        public enum CommandCode : int {
            Command0 = 0,
            Command1 = 1,
            Command2 = 2,
            Command3 = 3,
            Command4 = 4,
            Command5 = 5,
            Command6 = 6,
            Command7 = 7,
            Command8 = 8,
            Command9 = 9,
            Command10 = 10,
            Command11 = 11,
            Command12 = 12,
            Command13 = 13,
            Command14 = 14,
            Command16 = 16,
            Command17 = 17,
            Command18 = 18,
            Command19 = 19,
            Command20 = 20,
            Command21 = 21,
            Command22 = 22,
            Command23 = 23,
            Command24 = 24,
            Command25 = 25,
            Command26 = 26,
            Command27 = 27,
            Command30 = 30,
            Command31 = 31,
            Command32 = 32,
            Command33 = 33,
            Command34 = 34,
            Command35 = 35,
            Command36 = 36,
            Command37 = 37,
            Command40 = 40,
            Command41 = 41,
            Command42 = 42,
            Command43 = 43,
            Command44 = 44,
            Command45 = 45,
            Command46 = 46,
            Command47 = 47,
            Command48 = 48,
            Command49 = 49,
            Command50 = 50,
            Command51 = 51,
            Command52 = 52,
            Command53 = 53,
            Command54 = 54,
            Command55 = 55,
            Command56 = 56,
            Command57 = 57,
            Command58 = 58,
            Command59 = 59,
            Command60 = 60,
            Command70 = 70,
            Command71 = 71,
            Command171 = 171,
            Command65535 = 65535,
        }
    }
    /// <summary>
    /// Keeps two queues and a flag that decides which queue plays which role. Neither queue is ever
    /// replaced, so references handed out earlier stay valid after a swap.
    /// </summary>
    public class DoubleBuffer {
        private SyncQueue firstQueue;
        private SyncQueue secondQueue;
        private bool swapped;
        public DoubleBuffer() { firstQueue = new SyncQueue(); secondQueue = new SyncQueue(); swapped = false; }
        /// <summary>
        /// When not swapped, Current is the second queue and Standby is the first. Swap exchanges
        /// those roles.
        /// </summary>
        public SyncQueue Current { get { if (swapped) { return firstQueue; } else { return secondQueue; } } }
        public SyncQueue Standby { get { if (swapped) { return secondQueue; } else { return firstQueue; } } }
        public bool IsSwapped { get { return swapped; } }
        /// <summary>
        /// Holds the lock on firstQueue and then on secondQueue while flipping the flag. Any other
        /// code that locks both queues should take them in the same order. Current and Standby read
        /// the flag without taking either lock.
        /// </summary>
        public void Swap() { lock (firstQueue) { lock (secondQueue) { if (swapped) { swapped = false; } else { swapped = true; } } } }
    }
    public class ByteOrderConverter {
        public ByteOrderConverter() { }
        /// <summary>
        /// Writes the least significant byte first, so 0x01020304 becomes {0x04, 0x03, 0x02, 0x01}.
        /// </summary>
        public byte[] IntToBytes(int value) {
            byte[] bytes = new byte[4];
            try {
                bytes[0] = (byte)((value) & 0xff);
                bytes[1] = (byte)((value >> 8) & 0xff);
                bytes[2] = (byte)((value >> 16) & 0xff);
                bytes[3] = (byte)((value >> 24) & 0xff);
            }
            catch (System.Exception ex) { throw new System.Exception(EncodedStrings.DecodeString(76989) + ex.Message); }
            return bytes;
        }
        /// <summary>
        /// Reads data[0] as the high byte and data[1] as the low byte, and ignores any bytes after
        /// those. For example, {0x12, 0x34} gives 0x1234 and {0xFF, 0xFE} gives -2. An array
        /// shorter than two bytes, or a null array, ends up in the wrapping catch.
        /// </summary>
        public short BytesToShort(byte[] data) {
            short result = (short)0;
            try { result = (short)((data[0] << 8) + (data[1])); }
            catch (System.Exception ex) { throw new System.Exception(EncodedStrings.DecodeString(77086) + ex.Message); }
            return result;
        }
        /// <summary>
        /// Reverses each 4-byte group in place and returns the same array it was given, so the
        /// caller's data changes. {1,2,3,4,5,6,7,8} becomes {4,3,2,1,8,7,6,5}.
        /// </summary>
        public byte[] SwapBytes4(byte[] data) {
            try {
                byte[] tempArr = new byte[4];
                // A length that is not a multiple of 4 returns null and leaves the array
                // unchanged. An empty array passes this check and comes back unchanged.
                if (data.Length % 4 != 0) { return null; } else {
                    for (int i = 0; i < data.Length; i += 4) {
                        tempArr[0] = (byte)(data[i]);
                        tempArr[1] = (byte)(data[i + 1]);
                        tempArr[2] = (byte)(data[i + 2]);
                        tempArr[3] = (byte)(data[i + 3]);
                        data[i] = tempArr[3];
                        data[i + 1] = tempArr[2];
                        data[i + 2] = tempArr[1];
                        data[i + 3] = tempArr[0];
                    }
                }
            }
            catch (System.Exception ex) { throw new System.Exception(EncodedStrings.DecodeString(77187) + ex.Message); }
            return data;
        }
        /// <summary>
        /// Works like SwapBytes4 but on 2-byte pairs, so {1,2,3,4} becomes {2,1,4,3} in place. An
        /// odd length returns null.
        /// </summary>
        public byte[] SwapBytes2(byte[] data) {
            try {
                byte[] tempArr = new byte[2];
                if (data.Length % 2 != 0) { return null; } else {
                    for (int i = 0; i < data.Length; i += 2) {
                        tempArr[0] = (byte)(data[i]);
                        tempArr[1] = (byte)(data[i + 1]);
                        data[i] = tempArr[1];
                        data[i + 1] = tempArr[0];
                    }
                }
            }
            catch (System.Exception ex) { throw new System.Exception(EncodedStrings.DecodeString(77240) + ex.Message); }
            return data;
        }
        /// <summary>
        /// Unlike the swap helpers, this one fills a new array and leaves the input unchanged, so
        /// {1,2,3} gives a separate {3,2,1}.
        /// </summary>
        public byte[] ReverseBytes(byte[] data) {
            byte[] result = null;
            try {
                result = new byte[data.Length];
                for (int i = 0; i < data.Length; i++) { result[result.Length - 1 - i] = (byte)data[i]; }
            }
            catch (System.Exception ex) { throw new System.Exception(EncodedStrings.DecodeString(77293) + ex.Message); }
            return result;
        }
    }
    /// <summary>
    /// Has no fields and no behaviour beyond its empty constructor.
    /// </summary>
    public class Placeholder { public Placeholder() { } }
}
