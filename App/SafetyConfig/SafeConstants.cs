namespace App.SafetyConfig
{
    public static class SafeConstants
    {
        /// <summary>
        /// Product name constant; changing it changes every place that reads this text.
        /// </summary>
        public const string ProductName = "Safe";
    }
}
