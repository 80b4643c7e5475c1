/*
 * Module status codes with gaps between values, so casting any int can give a value that has no
 * name here.
 */
namespace App
{
    internal enum ModuleStatus : int
    {
        Ready = 0x01,
        Busy = 0x02,
        Waiting = 0x03,
        Timeout = 0x09,
        Overflow = 0x0a,
        Underflow = 0x0b,
        Invalid = 0x0d,
        Locked = 0x0f,
        Unlocked = 0x10,
        Reset = 0x11,
        Paused = 0x14,
        Stopped = 0x15,
        Aborted = 0x17,
        Failed = 0x18,
    }
}
