namespace App.Configuration
{
    /// <summary>
    /// The state a container transfer ends in.
    /// </summary>
    public enum TransferState
    {
        None
    }
}
