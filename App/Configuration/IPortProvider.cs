namespace App.Configuration
{
    /// <summary>
    /// The ports a device provider may look for drives on.
    /// </summary>
    public interface IPortProvider
    {
    }
}
