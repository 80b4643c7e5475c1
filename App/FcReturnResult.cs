using GARDEZO.Core.Transport.FC.Parameter;

namespace App
{
    /// <summary>
    /// Result of the FcParameterService
    /// </summary>
    public class FcReturnResult : IFcReturn
    {
        /// <summary>
        /// true of no error occur
        /// </summary>
        public bool Ok { set; get; }

        /// <summary>
        /// Readed Value
        /// </summary>
        public string Value { set; get; }

        /// <summary>
        /// RawValue
        /// </summary>
        public byte[] RawValue { set; get; }

        /// <summary>
        /// Response from Device
        /// </summary>
        public GARDEZO.Core.Transport.FC.Protocol.ParameterResponse Response { set; get; }

        /// <summary>
        /// If Fehler, Error
        /// </summary>
        public GARDEZO.Core.Transport.FC.Protocol.ErrorCode Error { set; get; }
    }
}
