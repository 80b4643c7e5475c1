/*
 * Addresses a table by module and table number; only Module is settable.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IMtReference
    {
        short Module { get; set; }
        short Table { get; }
    }
}
