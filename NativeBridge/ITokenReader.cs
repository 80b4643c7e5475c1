/*
 * Try-pattern reader, like the decoder without a prefix; the result is the first out parameter.
 */
namespace NativeBridge
{
    public interface ITokenReader
    {
        bool TryRead(
            out string result
            , string input
            , string key
            , string context);
    }
}
