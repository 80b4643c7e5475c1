/*
 * Upload reply with the inherited project field plus a CRC string for the project's current state.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project.Upload
{
    [DataContract]
    public class UploadProjectResponse : UploadProjectBase
    {
        /// <summary>
        /// CRC текущего состояния проекта
        /// </summary>
        [DataMember(Name = "crc")]
        public string Crc { get; set; }
    }
}
