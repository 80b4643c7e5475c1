namespace GARDEZO.Core.Transport.DDCP.Language
{
    /// <summary>
    /// Texts of a drive by text id.
    /// </summary>
    public interface ILanguageService
    {
        string GetText(int id, bool useBasic = false);
    }
}
