/*
 * Access levels as bit patterns; Private sets both the Public and Internal bits.
 */
namespace App
{
    public enum AccessLevel3 : int
    {
        Public = 0b1000_0000,
        Protected = 0b1010_0000,
        Internal = 0b0100_0000,
        Private = 0b1100_0000,
        Unrestricted = 0b0000_0000,
    }
}
