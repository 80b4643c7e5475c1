using ServiceHandlers;

namespace App.Background
{
    /// <summary>
    /// Gives the handlers the texts of a provider by key.
    /// </summary>
    public abstract class TextProviderBase : ILocalizer
    {
        public string Translate(string key)
        {
            return GetText(key);
        }

        public abstract string GetText(string textId);
    }
}
