using System.IO;

namespace App.SafetyConfig
{
	/// <summary>
	/// Opens a named resource as a stream.
	/// </summary>
	public interface IResourceOpener
	{
		Stream OpenResource(string name);
	}
}
