namespace Utils.Core.ServiceFacade.Payload
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the native call input json object, manipulated by the javascript interop.
    /// </summary>
    [DataContract]
    public sealed class NativeCallInputHeader
    {
        /// <summary>
        /// Gets or sets the name of the callback function to be executed by the javascript interop.
        /// </summary>
        [DataMember(Name = "callbackFunctionName")]
        public string CallbackFunctionName;

        /// <summary>
        /// Gets or sets the transaction identifier.
        /// </summary>
        [DataMember(Name = "transactionId")]
        public string TransactionId;

        /// <summary>
        /// Gets or sets the transaction.
        /// </summary>
        [DataMember(Name = "transaction")]
        public string Transaction;
    }
}
