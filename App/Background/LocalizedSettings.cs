/*
 * Stores the print options given to the constructor and also declares a language key constant and
 * a language resources field.
 */
using System;

namespace App.Background
{
    public class LocalizedSettings : IResourceProvider
    {
        // Fields
        private const String LanguageKey = "lang";
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private readonly PrintOptions printOptions;
        private LanguageResources languageResources;

        // Constructors
        public LocalizedSettings(PrintOptions options)
        {
            printOptions = options;
        }
    }
}
