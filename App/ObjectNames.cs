/*
 * Lower-case object name constants; as const strings they are compiled into each caller.
 */
namespace App
{
    internal static class ObjectNames
    {
        public const string Dir = "dir";
        public const string File = "file";
        public const string PoolErase = "poolerase";
        public const string Reset = "reset";
        public const string Pool = "pool";
        public const string Record = "record";
        public const string RecordData = "recorddata";
    }
}
