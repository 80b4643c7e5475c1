/*
 * Runs one action on a dedicated named thread and passes it a cancellation token that the action
 * can poll. Run is allowed only while no thread is held, so a second call throws. After Dispose
 * clears the thread, Run is allowed again. Abort flags the token and then aborts the thread.
 */
using System;
using System.Threading;
using GARDEZO.Core.Platform.Threading.Tasks;
using CancellationToken = GARDEZO.Core.Platform.Threading.Tasks.CancellationToken;

namespace App
{
    public class ThreadTask : ITask
    {
        private readonly string name;
        private CancellationToken cancellationToken;
        private Thread thread;

        public ThreadTask(string name)
        {
            this.name = name;
            cancellationToken = new CancellationToken();
        }

        public void Dispose()
        {
            Abort();
            thread = null;
        }

        public void Run(TaskAction action)
        {
            if (thread == null)
            {
                // A fresh token is created for each run, and Abort sets this same field. The
                // action therefore sees the flag that Abort raises.
                cancellationToken = new CancellationToken();
                thread = new Thread(() =>
                {
                    // The name is applied on the new thread itself, before the action starts.
                    Thread.CurrentThread.Name = name;
                    action(cancellationToken);
                });
                thread.Start();
            }
            else
            {
                throw new InvalidOperationException(string.Format(EncodedStrings.DecodeString(73778), name));
            }
        }

        public void Abort()
        {
            cancellationToken.IsCancellationRequested = true;
            if (thread != null && thread.ThreadState != ThreadState.Aborted)
            {
                thread.Abort();
            }
        }
    }
}
