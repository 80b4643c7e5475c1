namespace Safe.Core.Constants
{
    public static class AppIdentifiers
    {
        public static class WebUiConstants
        {
            /// <summary>
            /// {0} callback function name, {1} quoted transaction id, {2} status code, {3} quoted payload.
            /// </summary>
            public const string JsClientCallbackExpressionFormat = "{0}({1},{2},{3});";
        }
    }
}
