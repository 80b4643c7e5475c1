/*
 * Gives each SIL choice a fixed number; NoSil is 12, above Sil3's 8.
 */
namespace Safe.Core.Container
{
    public enum FSilSelect
    {
        NoSil = 12,
        Sil1 = 00,
        Sil2 = 04,
        Sil3 = 08
    }
}
