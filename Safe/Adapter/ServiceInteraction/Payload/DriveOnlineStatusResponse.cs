/*
 * Online status reply: a connected flag, a status language identifier and the drive name.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DriveOnlineStatusResponse
    {
        [DataMember(Name = "connected")]
        public bool Connected { get; set; }

        /// <summary>
        /// Holds a language identifier for looking up the status text, not the text.
        /// </summary>
        [DataMember(Name = "statusLanguageId")]
        public string StatusLanguageId { get; set; }

        [DataMember(Name = "driveName")]
        public string DriveName { get; set; }
    }
}
