namespace GARDEZO.API.Resources
{
    /// <summary>
    /// Message texts of the API.
    /// </summary>
    internal static class StringResources
    {
        internal const string InvalidInputParameter = "Invalid input parameter.";

        internal const string UnknownVariableTypeProvided = "Unknown variable type provided.";
    }
}
