/*
 * Factory returning an ILogger by name, with an enabled flag given at creation.
 */
namespace NativeBridge
{
    public interface ILoggerFactory
    {
        ILogger GetLogger(string name, bool enabled);
    }
}
