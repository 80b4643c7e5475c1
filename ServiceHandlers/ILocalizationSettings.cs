namespace ServiceHandlers
{
    public interface ILocalizationSettings
    {
        string Culture { get; }

        string DisplayName { get; }
    }
}
