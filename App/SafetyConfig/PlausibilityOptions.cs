/*
 * Holds two switches exposed through ServiceHandlers.ICatalogSettings. One turns the plausibility
 * check off, and the other turns off localized text in its error messages.
 */
namespace App.SafetyConfig
{
    public class PlausibilityOptions : ServiceHandlers.ICatalogSettings
    {
        bool _disablePlausibilityCheck;
        bool _disableLocalizedPlausibilityCheckErrorMessages;

        /// <summary>
        /// Both flags start false, because the constructor sets neither.
        /// </summary>
        public PlausibilityOptions()
        {
        }

        public bool DisablePlausibilityCheck
        {
            get { return _disablePlausibilityCheck; }
            set { _disablePlausibilityCheck = value; }
        }

        public bool DisableLocalizedPlausibilityCheckErrorMessages
        {
            get { return _disableLocalizedPlausibilityCheckErrorMessages; }
            set { _disableLocalizedPlausibilityCheckErrorMessages = value; }
        }
    }
}
