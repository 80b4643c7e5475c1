/*
 * Can be terminated within a timeout and reports whether it is terminating.
 */
namespace App.SafetyConfig
{
	public interface ITerminable
	{
		bool IsTerminating { get; }
		void Terminate(int timeout);
	}
}
