namespace App.Configuration
{
    /// <summary>
    /// How opening a device went.
    /// </summary>
    public enum ResultCode
    {
        NoError,
        SafetyNotSupported,

        // The real drives (004) also tell a failed connection apart; Connected is NoError.
        ConnectionFailed,
        Connected = NoError
    }
}
