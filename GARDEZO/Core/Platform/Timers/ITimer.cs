using System;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Timers
{
    /// <summary>
    /// Called when a timer fires.
    /// </summary>
    public delegate void TimerCallback(object state);

    /// <summary>
    /// One-shot or periodic timer.
    /// </summary>
    [ComVisible(true)]
    public interface ITimer : IDisposable
    {
        TimerCallback Callback { set; }

        bool Start(int period, int dueTime = 0);
    }

    /// <summary>
    /// Creates independent timers.
    /// </summary>
    [ComVisible(true)]
    public interface ITimerFactory
    {
        ITimer Create();
    }
}
