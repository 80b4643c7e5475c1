/*
 * Three-way comparison outcome using the sign convention -1, 0, 1.
 */
namespace App
{
    public enum CompareResult : int
    {
        Less = -1,
        Equal = 0,
        Greater = 1,
    }
}
