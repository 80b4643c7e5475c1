namespace App.Background
{
    public delegate void WorkAction(CancellationSource cancellation);
}
