/*
 * Reply status codes with gaps; Fault stands apart at 100, away from the 0 to 14 range.
 */
namespace App
{
    public enum ReplyStatus : int
    {
        None = 0,
        Open = 2,
        Close = 3,
        Read = 5,
        Write = 6,
        Seek = 7,
        Flush = 10,
        Lock = 11,
        Unlock = 12,
        Verify = 13,
        Erase = 14,

        Fault = 100,
    }
}
