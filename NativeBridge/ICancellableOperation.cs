/*
 * Disposable cancellable operation: register handlers, request cancellation, and read completion,
 * fault, cancel and exception state.
 */
namespace NativeBridge
{
    using System;

    public interface ICancellableOperation : IDisposable
    {
        void RegisterCancellation(CancellationHandler handler);

        void Cancel();

        bool IsCompleted { get; }

        bool IsFaulted { get; }

        bool IsCanceled { get; }

        Exception Exception { get; }
    }
}
