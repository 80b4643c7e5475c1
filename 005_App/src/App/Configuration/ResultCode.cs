namespace App.Configuration
{
    /// <summary>
    /// How opening a device went.
    /// </summary>
    public enum ResultCode
    {
        NoError,
        SafetyNotSupported
    }
}
