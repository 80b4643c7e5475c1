namespace App.Background
{
    /// <summary>
    /// Shared between a runner and its work, so a stop request is seen by the work.
    /// </summary>
    public class CancellationSource
    {
        public bool IsCancellationRequested { get; set; }
    }
}
