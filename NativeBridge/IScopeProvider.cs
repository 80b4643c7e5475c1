/*
 * Creates a cancellable operation scope, with an optional name defaulting to null.
 */
namespace NativeBridge
{
    public interface IScopeProvider
    {
        ICancellableOperation CreateScope(string name = null);
    }
}
