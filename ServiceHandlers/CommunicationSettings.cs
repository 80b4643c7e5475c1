using App.Background;

namespace ServiceHandlers
{
    /// <summary>
    /// The user's settings for the session: the language the page shows, how drives are scanned
    /// for, and the link of the drive last connected.
    /// </summary>
    public class CommunicationSettings : ILanguageSource
    {
        public string SelectedLanguage { get; set; }

        public string DisplayName { get; set; }

        public int ScanTimeout { get; set; }

        public string AdapterType { get; set; }

        public string Interface { get; set; }

        public int BaudRate { get; set; }

        public string Serial { get; set; }

        // The connection that connectToDrive recorded, as getCommunicationParameters reads it.
        public string CurrentConnectionDescription { get { return AdapterType; } }

        public string CurrentPort { get { return Interface; } }

        public int CurrentBaudRate { get { return BaudRate; } }

        public string CurrentIp { get { return Serial; } }

        // The language pack files: the selected language's, and English when that is missing.
        public string current_language { get { return (SelectedLanguage ?? "en") + ".json"; } }

        public string default_language { get { return "en.json"; } }
    }
}
