/*
 * Reads binary data from a path, and writes bytes together with a checksum.
 */
namespace App.SafetyConfig
{
	public interface IProjectStorage
	{
		IBinaryData Read(string path);
		bool Write(string path, byte[] data, byte[] checksum);
	}
}
