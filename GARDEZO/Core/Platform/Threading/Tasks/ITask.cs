using System;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Threading.Tasks
{
    /// <summary>
    /// Work run by a task; it polls the token to stop early.
    /// </summary>
    public delegate void TaskAction(CancellationToken cancellationToken);

    /// <summary>
    /// A unit of work run once on its own thread.
    /// </summary>
    [ComVisible(true)]
    public interface ITask : IDisposable
    {
        void Run(TaskAction action);

        void Abort();
    }

    /// <summary>
    /// Creates tasks; a null name gives an unnamed thread.
    /// </summary>
    [ComVisible(true)]
    public interface ITaskFactory
    {
        ITask Create(string name = null);
    }

    /// <summary>
    /// The task the caller runs on.
    /// </summary>
    [ComVisible(true)]
    public interface ICurrentTask
    {
        void Delay(int milliseconds);
    }
}
