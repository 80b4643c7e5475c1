namespace ServiceHandlers
{
    public enum ConnectResult
    {
        NOTOK,
        OK,
        NotSupportedBySafety
    }
}
