/*
 * Opens a file of a given container type and reports success as a bool.
 */
using System.IO;

namespace App.SafetyConfig
{
	public interface IFileReader
	{
		bool TryOpen(ContainerType type, string path, out Stream stream);
	}
}
