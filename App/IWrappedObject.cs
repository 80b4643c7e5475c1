/*
 * Exposes the wrapped original object; because T is covariant (out), an IWrappedObject<Derived>
 * can be used as an IWrappedObject<Base>.
 */
namespace App
{
    internal interface IWrappedObject<out T>
    {
        T OriginalObject { get; }
    }
}
