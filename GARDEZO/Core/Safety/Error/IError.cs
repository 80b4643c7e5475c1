namespace GARDEZO.Core.Safety.Error
{
    public interface IError
    {
        byte ErrorInfo { get; }

        byte ErrorNumber { get; }

        ErrorSource Source { get; }

        byte ClassAndController { get; }

        ErrorClass Class { get; }

        SourceController Controller { get; }
    }

    /// <summary>
    /// Where an error was raised: the second byte of the error code.
    /// </summary>
    public enum ErrorSource : byte
    {
    }

    /// <summary>
    /// Class of an error: the high nibble of its class-and-controller byte.
    /// </summary>
    public enum ErrorClass : byte
    {
    }

    /// <summary>
    /// Controller that raised an error: the low two bits of its class-and-controller byte.
    /// </summary>
    public enum SourceController : byte
    {
    }
}
