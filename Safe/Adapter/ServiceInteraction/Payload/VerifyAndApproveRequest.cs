/*
 * Defines the payloads for verify-and-approve: a single-flag request and an empty response.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class VerifyAndApproveRequest
    {
        /// <summary>
        /// The wire name differs from the property name.
        /// </summary>
        [DataMember(Name = "containerVerificationDone")]
        public bool VerifyAndApproveDone { get; set; }
    }

    [DataContract]
    public class VerifyAndApproveResponse
    {
    }
}
