namespace GARDEZO.Core.Common.Info
{
    /// <summary>
    /// Provider to infer language number.
    /// </summary>
    public interface ILanguageNumberProvider
    {
        /// <summary>
        /// Language numbers are signed 16-bit.
        /// </summary>
        short GetSystemLanguage();
    }
}
