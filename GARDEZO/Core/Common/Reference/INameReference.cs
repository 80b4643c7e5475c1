/*
 * Addresses a variable by its name string.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface INameReference
    {
        string Name { get; }
    }
}
