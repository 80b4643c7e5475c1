namespace Safe.Core.Container.Manager
{
    /// <summary>
    /// How reading, writing or sealing a drive's container ended.
    /// </summary>
    public enum ContainerError
    {
        NoError,
        Timeout,
        InvalidPassword,
        General,
        InvalidContainer,
        NotSealed,
        CommReject,

        // The name the simulated drives (005) give a transfer that reports no error.
        None = NoError,

        // How the real drives (004) report a transfer, under the values the handlers know.
        TransferFailed = General,
        TransferProcessAborted = General,
        TransferInputError = NotSealed,
        UserLevelMismatch = InvalidPassword,
        WrongState = CommReject,
        FieldbusError = CommReject
    }
}
