/*
 * Data contract with one string, UserPassword, serialized under the key password rather than under
 * the property name.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary
{
    [DataContract]
    public class UploadProjectBinaryRequest
    {
        private string _userPassword;

        [DataMember(Name = "password")]
        public string UserPassword
        {
            get { return this._userPassword; }
            set { this._userPassword = value; }
        }
    }
}
