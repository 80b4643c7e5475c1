/*
 * Resolves text ids to strings through two cached id-to-text maps, built from dictionary bytes
 * that a subclass supplies through LoadDictionaryBytes. One is an English map used as fallback,
 * the other a map for the language the provider reports. Each dictionary's header is checked
 * before DictionaryReader expands its entries into a map.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Transport.DDCP.Language;

namespace App
{
    public abstract class LanguageServiceBase : ILanguageService
    {
        protected enum LanguageId : int
        {
            None = -1,
            English = 0,
            German = 1,
            Finnish = 20
        }
        
        private readonly ILanguageNumberProvider editorLanguageProvider;

        /// <summary>
        /// Language number the firmware map was built for; each GetText call compares it with the
        /// provider to detect a change.
        /// </summary>
        private int _currentFirmwareLanguageId;
        private Dictionary<int, string> _editorTranslation;
        private Dictionary<int, string> _firmwareTranslation;

        protected abstract byte[] LoadDictionaryBytes(short languageNumber = 0);
        
        protected LanguageServiceBase(ILanguageNumberProvider editorLanguageProvider)
        {
            this.editorLanguageProvider = editorLanguageProvider;
        }

        private DictionaryReader LoadLanguageFileFromContent(short languageNumber)
        {
            var fileContent = LoadDictionaryBytes(languageNumber);
            var fileHeader = new FrameHeader()
            {
                Kind = (FileType2)fileContent[0],
                Crc = BitConverter.ToUInt32(fileContent, 4)
            };
            // The 32-bit value at offset 4 must equal the file's byte count, and byte 0 must mark
            // a dictionary; otherwise loading fails with an Exception.
            if (fileContent.Length != fileHeader.Crc) { throw new Exception("File length information differs (header says: " + fileHeader.Crc + "; read from file: " + fileContent.Length); }
            if (fileHeader.Kind != FileType2.FiletypeDictionary) { throw new Exception("Unsupported file type; expected file type id: " + FileType2.FiletypeDictionary + ", but got: " + fileHeader.Kind); }

            return new DictionaryReader(fileContent, fileHeader);
        }
        private Dictionary<int, string> LoadLanguageIdFilemap(short languageNumber)
        {
            var languageFile = LoadLanguageFileFromContent(languageNumber);
            string _text = null;
            var _result = new Dictionary<int, string>();
            for (int _i = 0; _i < languageFile.GetEntryCount(); _i++)
            {
                // Each entry is expanded into _text with a cap of 1048576; the returned length is
                // not used.
                var _length = languageFile.ExpandText(ref _text, _i, 1048576);
                // Add throws if two entries share an index.
                _result.Add(languageFile.GetIndex(_i), _text);
                _text = string.Empty;
            }
            return _result;
        }

        public string GetText(int id, bool useBasic = false)
        {
            // With no language set (-1), ids come back as their decimal text, so 42 gives "42" and
            // 0 gives null. useBasic bypasses this.
            if (!useBasic && editorLanguageProvider.GetSystemLanguage() == (short)LanguageServiceBase.LanguageId.None) { return id != 0 ? id.ToString() : null; }
            // The English map is loaded once, on first use, and kept for the life of the object.
            if (_editorTranslation == null) { _editorTranslation = LoadLanguageIdFilemap((short)LanguageServiceBase.LanguageId.English); }

            string _result = null;
            if (!useBasic)
            {
                // The firmware map is rebuilt whenever the provider reports a different language;
                // switching from 1 to 20 loads the Finnish resource on the next call.
                if (_firmwareTranslation == null || _currentFirmwareLanguageId != editorLanguageProvider.GetSystemLanguage())
                {
                    var _currentFirmwareLanguageId = editorLanguageProvider.GetSystemLanguage();
                    _firmwareTranslation = LoadLanguageIdFilemap(_currentFirmwareLanguageId);
                    this._currentFirmwareLanguageId = _currentFirmwareLanguageId;
                }
                _result = _firmwareTranslation != null && _firmwareTranslation.ContainsKey(id) ? _firmwareTranslation[id] : null;
            }
            // Ids missing from the firmware map, or every id when useBasic is set, are looked up
            // in the English map; the result is null if they are absent there too.
            if (_result == null) { return _editorTranslation != null && _editorTranslation.ContainsKey(id) ? _editorTranslation[id] : null; }
            return _result;
        }
    }
}
