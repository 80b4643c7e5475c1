/*
 * Returns a new, unstarted thread-backed task with the given name on each call.
 */
using GARDEZO.Core.Platform.Threading.Tasks;

namespace App
{
    public class TaskFactory : ITaskFactory
    {
        public ITask Create(string name = null)
        {
            return new ThreadTask(name);
        }
    }
}
