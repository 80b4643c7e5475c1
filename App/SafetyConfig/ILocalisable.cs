/*
 * An item that exposes a localisation identifier.
 */
namespace App.SafetyConfig
{
	public interface ILocalisable
	{
		string LocalisationId { get; }
	}
}
