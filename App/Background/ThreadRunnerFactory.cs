/*
 * Creates a new, unstarted ThreadRunner on each call, with an optional name.
 */
namespace App.Background
{
    public class ThreadRunnerFactory:IThreadRunnerFactory
    {
        public ThreadRunnerFactory()
        {}

        public IThreadRunner CreateRunner(string name = null)
        {
            return new ThreadRunner(name);
        }
    }
}
