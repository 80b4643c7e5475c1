namespace ServiceHandlers
{
    /// <summary>
    /// The user's settings for the session: the language the page shows and how drives are reached.
    /// </summary>
    public class CommunicationSettings
    {
        public string SelectedLanguage { get; set; }

        public string DisplayName { get; set; }

        public int ScanTimeout { get; set; }
    }
}
