/*
 * Frame parse outcomes: negative values are errors, 0 incomplete, 1 success.
 */
namespace App
{
    public enum FrameResult : int
    {
        CommandFrameNotSupported = -3,
        CRCError = -2,
        FrameError = -1,
        FrameNotComplete = 0,
        FrameOK = 1,
    }
}
