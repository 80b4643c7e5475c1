/*
 * Tries to export a text container and returns whether it succeeded.
 */
namespace App.SafetyConfig
{
	public interface IFileExporter
	{
		bool TryExport(TextContainer container);
	}
}
