/*
 * Four access levels, None (0) through Admin (3), which the TryGetAccessLevel overloads of
 * IParameterAccessor hand back.
 */
namespace App.SafetyConfig
{
    public enum AccessLevel
    {
        None,
        Read,
        Write,
        Admin,
    }
}
