/*
 * An archive that stores byte entries under a name and extracts entries by name.
 */
namespace App.SafetyConfig
{
	public interface IArchive
	{
		void WriteEntry(string name, byte[] data);
		void Extract(string[] names);
	}
}
