/*
 * Provides localization values: the culture is a fixed constant, while the display name comes from
 * the communication settings.
 */
namespace ServiceHandlers {
  public class LocalizationSettings: ILocalizationSettings {
    private readonly CommunicationSettings communicationSettings;

    public LocalizationSettings(CommunicationSettings settings) {
      communicationSettings=settings;
    }

    public string Culture {
      get { return "en"; }
    }

    public string DisplayName {
      get { return communicationSettings.DisplayName; }
    }
  }

}
