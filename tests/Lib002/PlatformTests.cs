using System.Threading;
using App;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;
using Xunit;

namespace Tests
{
    public class PlatformTests
    {
        [Fact]
        public void TimerFiresPeriodicallyAndStopsOnDispose()
        {
            int ticks = 0;
            ITimer timer = new TimerFactory().Create();
            timer.Callback = state => Interlocked.Increment(ref ticks);
            Assert.True(timer.Start(20, 0));
            // The timer's callbacks run on the thread pool, which other tests may keep busy.
            SpinWait.SpinUntil(() => Volatile.Read(ref ticks) >= 3, 5000);
            timer.Dispose();
            // A callback the pool had already queued may still run once.
            Thread.Sleep(500);
            int stopped = Volatile.Read(ref ticks);
            Assert.True(stopped >= 3, "ticks: " + stopped);

            Thread.Sleep(150);
            Assert.Equal(stopped, Volatile.Read(ref ticks));
            Assert.False(timer.Start(20, 0));
        }

        [Fact]
        public void TimerWaitsForStartAndFiresAOneShotOnce()
        {
            int ticks = 0;
            ITimer timer = new TimerFactory().Create();
            timer.Callback = state => Interlocked.Increment(ref ticks);
            Thread.Sleep(200);
            Assert.Equal(0, Volatile.Read(ref ticks));
            Assert.True(timer.Start(Timeout.Infinite, 50));
            SpinWait.SpinUntil(() => Volatile.Read(ref ticks) >= 1, 5000);
            Thread.Sleep(300);
            Assert.Equal(1, Volatile.Read(ref ticks));
            timer.Dispose();
        }

        [Fact]
        public void TaskRunsUntilAbortedAndRunsOnlyOnce()
        {
            int rounds = 0;
            var started = new ManualResetEventSlim();
            ITask task = new TaskFactory().Create("worker");
            task.Run(token =>
            {
                started.Set();
                while (!token.IsCancellationRequested)
                {
                    Interlocked.Increment(ref rounds);
                    new CurrentThreadTask().Delay(5);
                }
            });
            Assert.True(started.Wait(2000));
            Assert.Throws<System.InvalidOperationException>(() => task.Run(token => { }));

            task.Abort();
            Thread.Sleep(50);
            int stopped = Volatile.Read(ref rounds);
            Thread.Sleep(100);

            Assert.True(stopped > 0);
            Assert.Equal(stopped, Volatile.Read(ref rounds));
            task.Dispose();
        }
    }
}
