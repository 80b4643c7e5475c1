/*
 * Data source kinds as bits; Fallback's value includes the Secondary bit.
 */
namespace App
{
    public enum DataSourceKind : int
    {
        Unset = 0b0000_0000,
        Primary = 0b0000_0001,
        Secondary = 0b0000_0010,
        Fallback = 0b0000_0110,
        Cached = 0b0000_1000,
    }
}
