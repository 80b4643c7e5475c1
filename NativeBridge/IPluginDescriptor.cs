/*
 * Plugin identity, id and version, plus initialization from string arguments.
 */
namespace NativeBridge
{
    public interface IPluginDescriptor
    {
        string PluginId { get; }

        string PluginVersion { get; }

        void Initialize(string[] args);
    }
}
