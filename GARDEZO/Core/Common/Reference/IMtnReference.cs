namespace GARDEZO.Core.Common.Reference
{
    /// <summary>
    /// Finds a variable by name within a module and table.
    /// </summary>
    public interface IMtnReference : IMtReference, INameReference
    {
    }

    /// <summary>
    /// A reference that names its target by id or by index.
    /// </summary>
    public interface IIdOrIndexReference
    {
    }
}
