/*
 * Sort result using the sign convention -1, 0, 1.
 */
namespace App
{
    public enum SortOrder : int
    {
        Less = -1,
        Equal = 0,
        Greater = 1,
    }
}
