/*
 * Holds a regex that matches a JSON password key and, greedily, everything up to the last quote
 * after it.
 */
namespace ServiceHandlers
{
    public static class PasswordRedaction
    {
        internal const string PasswordPattern = "\"password\":.*.\"";
    }
}
