/*
 * Defines the payloads for system validation: a request carrying validation info and a password,
 * and an empty response.
 */
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Project;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class ValidateSystemRequest
    {
        [DataMember(Name = "projectValidationInfo")]
        public ValidationInfo ValidationInfo { get; set; }

        /// <summary>
        /// Serialized under the JSON key "password", which is the key
        /// PasswordRedaction.PasswordPattern matches.
        /// </summary>
        [DataMember(Name = "password")]
        public string Password { get; set; }
    }

    [DataContract]
    public class ValidateSystemResponse
    {
    }
}
