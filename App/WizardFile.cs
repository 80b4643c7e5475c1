using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    /// <summary>
    /// A wizard pack as the drive sends it: the header, then one dictionary of texts per language.
    /// Each key record holds a text id followed by the text's offset in each dictionary; each
    /// dictionary starts with its language number, and its texts are zero-terminated UTF-16.
    /// </summary>
    public class WizardFile : ProtocolMessageBase, IWizardFile
    {
        private readonly Dictionary<short, ITranslationDictionary> dictionaries = new Dictionary<short, ITranslationDictionary>();
        private readonly ITranslationDictionary defaultDictionary;

        public WizardFile(byte[] data, int offset = 0, bool isLittleEndian = true) : base(data, offset, isLittleEndian)
        {
            Header = new WizardFileHeader(data, offset, isLittleEndian);
            for (int d = 0; d < Header.WizardDictionaryCount; d++)
            {
                int start = offset + Header.WizardDictionaryOffset + d * Header.WizardDictionaryLength;
                short language = EndianBitConverter.ReadInt16(payload, start, isEncoded);
                var texts = new Dictionary<ushort, string>();
                for (int k = 0; k < Header.WizardDictionaryKeyRecCount; k++)
                {
                    int record = offset + Header.WizardDictionaryKeyRecOffset + k * Header.WizardDictionaryKeyRecLength;
                    ushort textId = EndianBitConverter.ReadUInt16(payload, record, isEncoded);
                    ushort textOffset = EndianBitConverter.ReadUInt16(payload, record + 2 + 2 * d, isEncoded);
                    texts[textId] = ReadText(start + textOffset, start + Header.WizardDictionaryLength);
                }

                var dictionary = new TranslationDictionary(texts);
                dictionaries[language] = dictionary;
                if (defaultDictionary == null)
                {
                    defaultDictionary = dictionary;
                }
            }
        }

        public IWizardFileHeader Header { get; }

        public ITranslationDictionary DefaultTranslationDictionary
        {
            get { return defaultDictionary; }
        }

        public ITranslationDictionary GetTranslationDictionary(short languageNumber)
        {
            ITranslationDictionary dictionary;
            return dictionaries.TryGetValue(languageNumber, out dictionary) ? dictionary : null;
        }

        private string ReadText(int start, int end)
        {
            int stop = start;
            while (stop + 1 < end && stop + 1 < payload.Length && (payload[stop] != 0 || payload[stop + 1] != 0))
            {
                stop += 2;
            }

            return Encoding.Unicode.GetString(payload, start, stop - start);
        }

        private class TranslationDictionary : ITranslationDictionary
        {
            private readonly Dictionary<ushort, string> texts;

            public TranslationDictionary(Dictionary<ushort, string> texts)
            {
                this.texts = texts;
            }

            public string this[ushort textId]
            {
                get
                {
                    string text;
                    return texts.TryGetValue(textId, out text) ? text : null;
                }
            }
        }
    }
}
