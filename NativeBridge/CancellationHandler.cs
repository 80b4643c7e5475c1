/*
 * Callback signature receiving a CancellationState struct, passed as a copy.
 */
namespace NativeBridge
{
    public delegate void CancellationHandler(
        CancellationState cancellationToken);
}
