using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.Download
{
    /// <summary>
    /// Request to download a project.
    /// </summary>
    [DataContract]
    public class DownloadProjectRequest
    {
        /// <summary>
        /// Если True, то будет проверен запрос на предмет наличия активного подключения к приводу. Выполняется только если <see cref="FromControl"/> = True
        /// </summary>
        [DataMember(Name = "fromControl")]
        public bool FromControl { get; set; }
    }
}
