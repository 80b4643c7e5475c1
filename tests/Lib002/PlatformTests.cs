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
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref ticks) >= 3, 5000), "ticks: " + ticks);

            timer.Dispose();
            Thread.Sleep(100);
            int stopped = Volatile.Read(ref ticks);
            Thread.Sleep(200);
            Assert.Equal(stopped, Volatile.Read(ref ticks));
            Assert.False(timer.Start(20, 0));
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
