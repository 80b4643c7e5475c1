/*
 * Cache that can save its pending changes and restore stored state.
 */
namespace GARDEZO.Core.Common.Cache
{
    public interface IPermanentCache
    {
        void SaveChanges();
        void Restore();
    }
}
