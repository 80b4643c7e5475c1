namespace App.SafetyConfig
{
	/// <summary>
	/// A condition on another function's parameter that disables an option, parameter or rule.
	/// </summary>
	public interface IDisableCondition : IFunctionReference, IConditionalParameter
	{
	}
}
