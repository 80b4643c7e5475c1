/*
 * Run states, including the two transitions between Run and Stopped, with Unkown at four.
 */
namespace App.SafetyConfig
{
	public enum RunState
	{
		Run = 0,
		ChangingFromStopToRun = 1,
		ChangingFromRunToStop = 2,
		Stopped = 3,
		Unkown = 4
	}
}
