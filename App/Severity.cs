/*
 * Severity levels rising from Low (1) to Critical (5).
 */
namespace App
{
    public enum Severity : int
    {
        Low = 1,
        Medium = 2,
        High = 3,
        Urgent = 4,
        Critical = 5,
    }
}
