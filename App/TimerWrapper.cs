/*
 * Wraps a System.Threading.Timer that exists only after a callback is assigned. Setting Callback
 * disposes any earlier timer and creates a stopped one. Start returns false until a callback has
 * been set.
 */
using System.Threading;
using GARDEZO.Core.Platform.Timers;
using Timer = System.Threading.Timer;
using TimerCallback = GARDEZO.Core.Platform.Timers.TimerCallback;

namespace App
{
    public class TimerWrapper : ITimer
    {
        private Timer timer;

        public TimerWrapper()
        {
        }

        public void Dispose()
        {
            if (timer == null)
            {
                return;
            }
            timer.Dispose();
            timer = null;
        }

        public TimerCallback Callback
        {
            set
            {
                if (timer != null)
                {
                    timer.Dispose();
                }
                // The new timer waits for Start.
                timer = new Timer(state => value(state), null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        public bool Start(int period, int dueTime = 0)
        {
            // Timer.Change takes dueTime before period, so the arguments are swapped here. A
            // dueTime of 0 fires at once, then again every period milliseconds.
            return timer != null && timer.Change(dueTime, period);
        }
    }
}
