/*
 * Log levels ordered by value from Debug (0) to Error (3).
 */
namespace App
{
    public enum LogLevel3 : int
    {
        Debug = 0,
        Info = 1,
        Warn = 2,
        Error = 3,
    }
}
