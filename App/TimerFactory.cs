/*
 * Returns a new timer wrapper on each call; its Callback must be set before Start does anything.
 */
using GARDEZO.Core.Platform.Timers;

namespace App
{
    public class TimerFactory : ITimerFactory
    {
        public ITimer Create()
        {
            return new TimerWrapper();
        }
    }
}
