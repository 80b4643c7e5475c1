/*
 * Six demand levels, Off (0) through Emergency (5); ISafetyConfiguration.SafetyFunctionSettings1
 * holds one of them.
 */
namespace App.SafetyConfig
{
    public enum DemandMode
    {
        Off,
        Low,
        Medium,
        High,
        Critical,
        Emergency,
    }
}
