/*
 * Holds a localisation id string, set once by the constructor and read back through
 * LocalisationId, as an ISettingFormatter implementation.
 */
namespace App.Settings
{
    public class LocalisedName : ISettingFormatter
    {
        private string localisationId;

        public LocalisedName(string localisationId)
        {
            this.LocalisationId = localisationId;
        }

        public string LocalisationId
        {
            get
            {
                return this.localisationId;
            }

            private set
            {
                this.localisationId = value;
            }
        }
    }
}
