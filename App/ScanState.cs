/*
 * Scan states as bit patterns; Idle and Paused use higher bits than the other states.
 */
namespace App
{
    public enum ScanState : int
    {
        Idle = 0b0100_0101,
        Paused = 0b01010000,
        Off = 0b0000_0000,
        Starting = 0b0000_0001,
        Stopping = 0b0000_0010,
        Faulted = 0b0000_0011,
        Stopped = 0b0000_0100,
    }
}
