namespace GARDEZO.Core.Variable.Formatting
{
    /// <summary>
    /// Formatter identifiers.
    /// </summary>
    public class FcVariableValueFormatters
    {
        /// <summary>
        /// Formatter BIN
        /// </summary>
        public const string Bin = "BIN";

        /// <summary>
        /// Formatter HEX
        /// </summary>
        public const string Hex = "HEX";

        //Date
        public const string Date = "D";

        //Duration day, hour, minute
        public const string Dhm = "DHM";

        //Duration day, hour, minute, second
        public const string Dhms = "DHMS";

        /// <summary>
        /// Same family as the duration formatters above; its meaning is not shown here.
        /// </summary>
        public const string Dhmw = "DHMW";

        //Duration hour, minute
        public const string Hm = "HM";

        //Duration hour, minute, second
        public const string Hms = "HMS";

        //Duration hour, minute, second, millisecond
        public const string Hmsms = "HMSMS";
    }
}
