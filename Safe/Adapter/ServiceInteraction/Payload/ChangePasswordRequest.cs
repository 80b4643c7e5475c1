/*
 * Data contract of three strings, serialized as role, password and adminPassword. Each is a plain
 * property with no validation, so empty or null values pass through unchanged to whatever consumes
 * the request.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class ChangePasswordRequest
    {
        private string _role;

        [DataMember(Name = "role")]
        public string Role
        {
            get { return this._role; }
            set { this._role = value; }
        }
        
        private string _password;

        [DataMember(Name = "password")]
        public string Password
        {
            get { return this._password; }
            set { this._password = value; }
        }        
        
        private string _adminPassword;

        /// <summary>
        /// Kept separate from Password; both are serialized exactly as given.
        /// </summary>
        [DataMember(Name = "adminPassword")]
        public string AdminPassword
        {
            get { return this._adminPassword; }
            set { this._adminPassword = value; }
        }
    }
}
