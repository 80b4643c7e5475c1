/*
 * Read-only named collection, indexable by position or name. T is covariant, so an
 * ICollection<string> converts to ICollection<object>.
 */
using System.Runtime.InteropServices;
namespace GARDEZO.Core.Platform.Data.Collection
{
    [ComVisible(true)]
    public interface ICollection<out T>
    {
        string Name { get; }
        T this[int index] { get; }
        T this[string name] { get; }

        int Count { get; }
        bool Contains(string name);
    }
}
