/*
 * Trigger operand exposed both as a datalogger signal reference and as a constant string.
 */
namespace GARDEZO.Core.Datalogger.Trigger
{
    public interface ITriggerReference
    {
        IDataloggerSignal Reference { get; }
        string Constant { get; }
    }
}
