/*
 * Describes one parameter to restore: a DDCP parameter address built from the parameter id alone,
 * plus restore option flags. ToString appends a separator and the options to the base address
 * text.
 */
namespace App
{
    using GARDEZO.Core.Drive.Data;

    public class RestoreReference : DdcpParameterAddress, IRestoreReference
    {
        private readonly RestoreParameterFlag options;

        /// <summary>
        /// The other base arguments are fixed at 0, 0, 0 and false, so two references differ only
        /// in their parameter id and options.
        /// </summary>
        public RestoreReference(ushort parameterId, RestoreParameterFlag options) : base(parameterId, 0, 0, 0, false)
        {
            this.options = options;
        }

        public RestoreParameterFlag Options
        {
            get
            {
                return options;
            }
        }

        public override string ToString()
        {
            // The base address text comes first, then a fixed separator, then the options' enum
            // text.
            return base.ToString() + EncodedStrings.DecodeString(2149) + Options.ToString();
        }
    }
}
