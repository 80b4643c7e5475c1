/*
 * Supplies dictionary files for LanguageServiceBase from resources embedded in the assembly that
 * defines DictionaryReader. It picks the resource by language number and returns its whole content
 * as a byte array.
 */
using System.IO;
using System.Reflection;
using GARDEZO.Core.Common.Info;

namespace App
{
    public class EmbeddedLanguageService : LanguageServiceBase
    {
        private const string cDefaultLanguageContentStream = "GARDEZO.Communication.DDCP.Language.dictionary_english.lng";
        private const string cEditorDefaultLanguageContentStream = "GARDEZO.Communication.DDCP.Language.dictionary_german.lng";
        private const string cExampleLanguageContentStream = "GARDEZO.Communication.DDCP.Language.dictionary_finnish.lng";

        public EmbeddedLanguageService(ILanguageNumberProvider editorLanguageProvider) : base(editorLanguageProvider) { }
        
        /// <summary>
        /// Uses the default language number 0, so it always returns the English dictionary.
        /// </summary>
        internal byte[] GetBasicDictionary() { return LoadDictionaryBytes(); }
        protected override byte[] LoadDictionaryBytes(short languageNumber = 0)
        {
            byte[] fileContent;
            using (Stream fileStream = GetFileStream(languageNumber))
            {
                // The array is sized from the stream length and filled with one Read call.
                fileContent = new byte[fileStream.Length];
                fileStream.Read(fileContent, 0, fileContent.Length);
            }
            return fileContent;
        }
        private Stream GetFileStream(short languageNumber)
        {
            var executingAssembly = typeof(DictionaryReader).Assembly;
            // German (1) and Finnish (20) get their own resources; every other number, including 0
            // and -1, falls back to English.
            switch (languageNumber)
            {
                case (short)LanguageServiceBase.LanguageId.German:
                    return executingAssembly.GetManifestResourceStream(cEditorDefaultLanguageContentStream);
                case (short)LanguageServiceBase.LanguageId.Finnish:
                    return executingAssembly.GetManifestResourceStream(cExampleLanguageContentStream);
                default:
                    return executingAssembly.GetManifestResourceStream(cDefaultLanguageContentStream);
            }
        }
    }
}
