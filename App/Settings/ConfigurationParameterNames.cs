/*
 * Declares internal string constants naming the acknowledge-mode parameter and its startup
 * counterpart.
 */
namespace App.Settings
{
    public static class ConfigurationParameterNames {

        internal const string AcknowledgeModeParameter = "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE";

        internal const string AcknowledgeModeStartupParameter = "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODESTARTUP";

    }
}
