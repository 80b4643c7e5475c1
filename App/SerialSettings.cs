/*
 * Extends DualOutputMode and adds a retry count of 2, visible within the assembly.
 */
namespace App
{
    public class SerialSettings : DualOutputMode
    {
        internal const int RetryCount = 2;
    }
}
