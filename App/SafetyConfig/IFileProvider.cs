/*
 * Opens a file as a stream for one container type and reports success.
 */
using System.IO;

namespace App.SafetyConfig
{
	public interface IFileProvider
	{
		ContainerType ContainerType { get; }
		bool TryOpenFile(string path, out Stream stream);
	}
}
