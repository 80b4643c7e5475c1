using System;

namespace App.Background
{
    /// <summary>
    /// Work run on a thread of its own; the Is* members tell how it ended.
    /// </summary>
    public interface IThreadRunner
    {
        void Start(WorkAction action);
        void Stop();
        bool IsRunning { get; }
        bool IsAborted { get; }
        bool HasException { get; }
        Exception Exception { get; }
        bool IsRanToCompletion { get; }
        bool IsCanceled { get; }
        bool IsFaulted { get; }
    }
}
