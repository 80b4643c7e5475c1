/*
 * One numeric sample: the referenced signal, its value and a timestamp.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Common.Monitoring
{
    public interface IMeasuredValue
    {
        IReference Id { get; }
        double Value { get; }
        long TimeStamp { get; }
    }
}
