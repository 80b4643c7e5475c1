namespace App.Background
{
    public interface IThreadRunnerFactory
    {
        IThreadRunner CreateRunner(string name = null);
    }
}
