/*
 * Runs one work action on a named background thread and reports its outcome through state
 * properties. Start creates the thread, hands the action a shared cancellation object and stores
 * any exception it throws. Stop raises the cancellation flag, then aborts the thread. A runner has
 * one thread, and Dispose clears it so Start can run again.
 */
using System;
using System.Threading;

namespace App.Background
{
    public class ThreadRunner:IThreadRunner, IDisposable
    {
        private Thread thread;
        private readonly string threadName;
        private CancellationSource cancellation = new CancellationSource();
        private Exception exception;

        public ThreadRunner(string name)
        {
            threadName = name;
        }

        public void Start(WorkAction action)
        {
            // A runner whose thread has already finished still rejects Start until Dispose clears
            // the field.
            if (thread == null)
            {
                thread = new Thread(delegate()
                {
                    try
                    {
                        Thread.CurrentThread.Name = threadName;
                        action(cancellation);
                    }
                    catch(Exception ex)
                    {
                        // Exceptions are kept for HasException and IsFaulted instead of escaping
                        // the thread.
                        Exception = ex;
                    }
                });
                thread.Start();
            }
            else
            {
                throw new InvalidOperationException("Execution on thread " + threadName + " failed because some operation is already running on this thread");
            }
        }

        public void Stop()
        {
            // The flag is set before aborting so an action that polls it can see the request.
            cancellation.IsCancellationRequested = true;
            if (thread != null)
            {
                if (thread.ThreadState != ThreadState.Aborted)
                {
                    thread.Abort();
                }
            }
        }

        public void Dispose()
        {
            Stop();
            thread = null;
        }

        public bool IsRunning
        {
            get
            {
	            return thread != null && thread.IsAlive;
            }
        }

        public bool IsAborted
        {
            get
            {
                return thread.ThreadState == ThreadState.Aborted;
            }
        }

        public bool IsRanToCompletion
        {
            get { return thread != null && !thread.IsAlive && thread.ThreadState != ThreadState.Unstarted && !HasException; }
        }

        public bool IsCanceled
        {
            get { return thread != null && IsAborted; }
        }

        public bool IsFaulted
        {
            // Abort raises a ThreadAbortException that the catch in Start records, so an aborted
            // run has an exception but counts as canceled, not faulted.
            get { return HasException && !IsCanceled; }
        }

        public bool HasException
        {
            get { return Exception != null; }
        }

        public Exception Exception
        {
            get
            {
                return exception;
            }

            private set
            {
                exception = value;
            }
        }
    }
}
