/*
 * Base contract for drive data: each element exposes its IReference.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Drive.Data
{
    public interface IDataElement
    {
        IReference Reference { get; }
    }
}
