/*
 * Read outcome from full success (0) through partial (1) to failure (2).
 */
namespace App
{
    public enum ReadOutcome : int
    {
        Ok = 0,
        Partial = 1,
        Failed = 2,
    }
}
