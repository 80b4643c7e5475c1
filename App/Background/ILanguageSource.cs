namespace App.Background
{
    /// <summary>
    /// Names the language pack files to read texts from, e.g. "en.json".
    /// </summary>
    public interface ILanguageSource
    {
        string current_language { get; }
        string default_language { get; }
    }
}
