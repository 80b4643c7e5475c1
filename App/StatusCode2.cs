/*
 * Status codes grouped by tens: init first, then run control, then end states.
 */
namespace App
{
    public enum StatusCode2 : int
    {
        Init = 1,
        Start = 10,
        Stop = 11,
        Pause = 12,
        Resume = 13,
        Abort = 20,
        Complete = 21,
    }
}
