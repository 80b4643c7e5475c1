/*
 * Shared base for the upload request and reply, holding the project under the name project.
 */
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Base;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.Upload
{
    /// <summary>
    /// Abstract, so it is sent only as a derived request or reply.
    /// </summary>
    [DataContract]
    public abstract class UploadProjectBase
    {
        /// <summary>
        /// Параметры проекта
        /// </summary>
        [DataMember(Name = "project")]
        public SafetyProjectBase Project { get; set; }
    }
}
