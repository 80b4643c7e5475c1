/*
 * Try-pattern decoder: returns success and writes the result to the leading out parameter.
 */
namespace NativeBridge
{
    public interface ITokenDecoder
    {
        bool TryDecode(
            out string result
            , string prefix
            , string input
            , string key
            , string context);
    }
}
