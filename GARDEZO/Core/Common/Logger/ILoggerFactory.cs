/*
 * Creates a named logger; debug defaults to true when omitted.
 */
namespace GARDEZO.Core.Common.Logger
{
    public interface ILoggerFactory
    {
        ILogger Create(string name, bool debug = true);
    }
}
