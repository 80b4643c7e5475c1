/*
 * Describes one link to a drive: its name, port, kind, identifier and in-use state.
 */
namespace App.SafetyConfig
{
	public interface IDataLink
	{
		string DriveName { get; }
		string IporComPort { get; }
		DataLinkKind DataLinkType { get; }
		string DataLinkIdentifier { get; }
		bool InUSe { get; }
	}
}
