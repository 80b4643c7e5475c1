using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Base;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.Download
{
    /// <summary>
    /// Downloaded project with its verification status and CRC. Its contents come from
    /// SafetyProjectBase.
    /// </summary>
    [DataContract]
    public class DownloadProjectResponse : SafetyProjectBase
    {
        /// <summary>
        /// Статус верификации проекта
        /// </summary>
        [DataMember(Name = "isVerified")]
        public bool Verified { get; set; }

        /// <summary>
        /// CRC текущего состояния проекта
        /// </summary>
        [DataMember(Name = "crc")]
        public string Crc { get; set; }
    }
}
