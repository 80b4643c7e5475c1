/*
 * Wraps one public Text string field, which is null until assigned.
 */
namespace App.SafetyConfig
{
    public class TextContainer
    {
        public TextContainer()
        {
        }

        public string Text;
    }
}
