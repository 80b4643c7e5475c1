namespace App.SafetyConfig
{
    /// <summary>
    /// Holds the error fields of one log record, each kept as the raw byte passed to the
    /// constructor and never changed after construction.
    /// </summary>
    public class ErrorInfo
    {
        public ErrorInfo(byte info, byte number, byte errorSource, byte controllerSrc)
        {
            Info = info;
            Number = number;
            ErrorSource = errorSource;
            ClassAndSrcController = controllerSrc;
        }

        /// <summary>
        /// Is a bitfield.
        /// </summary>
        public byte Info { get; private set; }

        public byte Number { get; private set; }

        /// <summary>
        /// Is a bitfield.
        /// </summary>
        public byte ErrorSource { get; private set; }

        /// <summary>
        /// Is a bitfield.
        /// </summary>
        public byte ClassAndSrcController { get; private set; }
    }
}
