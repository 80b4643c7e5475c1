/*
 * Datalogger scheduling kinds; Default is the first member, so an unassigned field of this type
 * reads as Default.
 */
namespace GARDEZO.Core.Datalogger
{
    public enum SchedulingType
    {
        Default,
        Modulator,
        Unkown
    }
}
