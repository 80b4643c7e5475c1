/*
 * Ordering result using the sign values -1, 0, 1.
 */
namespace App
{
    public enum OrderResult : int
    {
        Less = -1,
        Equal = 0,
        Greater = 1,
    }
}
