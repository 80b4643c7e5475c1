/*
 * File type codes numbered 0 to 15 in sequence, with 0 meaning none. The byte backing keeps each
 * stored value to one byte, and casting any byte yields a value even when no name matches it.
 */
namespace App
{
    internal enum FileType2 : byte
    {
        FiletypeNone = 0,
        FiletypeDictionary = 1,
        FiletypeDirectory = 2,
        FiletypePudata = 3,
        FiletypeParamdll = 4,
        FiletypeApplet = 5,
        FiletypeRingbuffer = 6,
        FiletypeParamdllLzma = 7,
        FiletypeAlarmlog = 8,
        FiletypeCsiv = 9,
        FiletypeAk2File = 10,
        FiletypeCorrelatedHistogram = 11,
        FiletypeSensorless = 12,
        FiletypeObjectConnect = 13,
        FiletypeGenibusClass10Toc = 14,
        FiletypeWizard = 15,
    }
}
