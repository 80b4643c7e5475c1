using GARDEZO.Core.Platform.Data.Collection;

namespace GARDEZO.Core.Common.Fault
{
    /// <summary>
    /// One element in the fault log.
    /// </summary>
    public interface IFaultElement : ICollection<IFaultElement>
    {
        /// <summary>
        /// Each element is also a collection of elements, so a fault log is a tree of name and
        /// value strings.
        /// </summary>
        string Name { get; }
        string Value { get; }
    }
}
