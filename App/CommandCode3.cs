/*
 * Command codes from 0x64 to 0x89, mostly a read code on an even value followed by its write or
 * clear code one higher.
 */
namespace App
{
    public enum CommandCode3 : int
    {
        ReadValue = 0x64,
        WriteValue = 0x65,
        ReadText = 0x66,
        WriteText = 0x67,
        ReadTable = 0x68,
        WriteTable = 0x69,
        ReadBlock = 0x6A,
        WriteBlock = 0x6B,
        ReadHeader = 0x6C,
        WriteHeader = 0x6D,
        ReadStatus = 0x6E,
        WriteStatus = 0x6F,
        ReadConfig = 0x70,
        WriteConfig = 0x71,
        ReadLimits = 0x72,
        WriteLimits = 0x73,
        ReadUnit = 0x74,
        WriteUnit = 0x79,
        ReadAlarm = 0x7A,
        ClearAlarm = 0x7B,
        ReadLog = 0x7C,
        ClearLog = 0x7D,
        /// <summary>
        /// Codes jump from 0x7D to 0x84 here, so the values are not one continuous range.
        /// </summary>
        ReadTime = 0x84,
        WriteTime = 0x85,
        ReadId = 0x86,
        WriteId = 0x87,
        Reboot = 0x88,
        Reserved = 0x89,
    }
}
