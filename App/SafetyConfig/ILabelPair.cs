/*
 * Read-only pair of a label string and its value string.
 */
namespace App.SafetyConfig
{
    public interface ILabelPair
    {
        string Label
        {
            get;
        }

        string Value
        {
            get;
        }
    }
}
