/*
 * Holds a label, a required flag and a hint for an item, all starting empty or false.
 */
using GARDEZO.Core.Drive.Data;

namespace App
{
    public class ItemOptions
    {
        public string Label;
        public bool IsRequired;
        public string Hint;

        public ItemOptions()
        {
            Label = string.Empty;
            IsRequired = false;
            Hint = string.Empty;
        }
    }
}
