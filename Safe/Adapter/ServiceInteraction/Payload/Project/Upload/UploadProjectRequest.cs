using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.Upload
{
    /// <summary>
    /// Upload request carrying the project and the user password.
    /// </summary>
    [DataContract]
    public class UploadProjectRequest : UploadProjectBase
    {
        /// <summary>
        /// Пользовательский пароль доступа к проекту или приводу
        /// </summary>
        [DataMember(Name = "password")]
        public string UserPassword { get; set; }
    }
}
