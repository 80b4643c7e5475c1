/*
 * Loads a safety configuration, or just its raw bytes, from a path string.
 */
namespace App.SafetyConfig
{
    public interface IConfigurationReader
    {
        ISafetyConfiguration LoadConfiguration(string path);

        byte[] LoadRawData(string path);
    }
}
