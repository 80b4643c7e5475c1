namespace GARDEZO.Core.Common.Info
{
    /// <summary>
    /// Provider to infer device language.
    /// </summary>
    public interface IDeviceLanguageNumberProvider : ILanguageNumberProvider
    {
        /// <summary>
        /// Inherits GetSystemLanguage, so both device and system language numbers come from one
        /// provider.
        /// </summary>
        short GetDeviceLanguage();
        
        void Refresh();
    }
}
