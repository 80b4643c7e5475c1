/*
 * Channel states, each mapped to a fixed, non-sequential integer code.
 */
namespace App
{
    public enum ChannelState : int
    {
        Connected = 6,
        Opened = 21,
        Closed = 16,
        Reading = 22,
        Writing = 17,
        Waiting = 18,
    }
}
