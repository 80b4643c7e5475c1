/*
 * Implements the current-task delay by blocking the calling thread with Thread.Sleep for the given
 * milliseconds.
 */
using System.Threading;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    public class CurrentThreadTask : ICurrentTask
    {
        public CurrentThreadTask()
        {
        }

        public void Delay(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
