using GARDEZO.Core.Drive.Wizard;

namespace App
{
    /// <summary>
    /// Wrapper for wizard parameter value
    /// </summary>
    public class WizardParameterResult : IWizardParameterValue
    {
        /// <summary>
        /// Gets a value indicating whether there is no errors on parameter.
        /// </summary>
        private bool _ok;

        /// <summary>
        /// Gets the value with decimals from the drive.
        /// </summary>
        private int? _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardParameterResult"/> class.
        /// </summary>
        /// <param name="ok">indicating if the parameter is okay</param>
        /// <param name="value">The wizard parameter value</param>
        public WizardParameterResult(bool ok, int? value)
        {
            // False goes together with a null value whenever the request was refused or could not
            // be matched to a parameter.
            Ok = ok;
            Value = value;
        }

        /// <summary>
        /// Gets a value indicating whether there is no errors on parameter.
        /// </summary>
        public bool Ok
        {
            get
            {
                return _ok;
            }

            internal set
            {
                _ok = value;
            }
        }

        /// <summary>
        /// Gets the value with decimals from the drive.
        /// </summary>
        public int? Value
        {
            get
            {
                return _value;
            }

            // Null when no value was obtained; otherwise this is the raw integer, with any scaling
            // left to the caller.
            internal set
            {
                _value = value;
            }
        }
    }
}
