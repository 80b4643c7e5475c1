/*
 * Channel choice of none, channel A, channel B or both; ISafetyConfiguration uses it for
 * InputSetting1, 3, 5, 6, 7 and 8.
 */
namespace App.SafetyConfig
{
    public enum ChannelSelect
    {
        None,
        ChannelA,
        ChannelB,
        ChannelBoth,
    }
}
