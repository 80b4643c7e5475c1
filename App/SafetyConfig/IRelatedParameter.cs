namespace App.SafetyConfig
{
	/// <summary>
	/// A parameter of a safety function that another parameter or rule refers to.
	/// </summary>
	public interface IRelatedParameter : IFunctionReference, IParameterRef
	{
	}
}
