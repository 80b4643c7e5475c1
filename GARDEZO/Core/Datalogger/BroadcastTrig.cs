/*
 * Datalogger broadcast trigger state; since Yes is the first member, default(BroadcastTrig) is Yes
 * rather than Unkown.
 */
namespace GARDEZO.Core.Datalogger
{
    public enum BroadcastTrig
    {
        Yes,
        No,
        Unkown
    }
}
