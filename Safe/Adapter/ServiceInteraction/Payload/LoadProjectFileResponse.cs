/*
 * Adds a CRC string to the inherited file-operation fields, which include the file name and
 * verification flag.
 */
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Common;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class LoadProjectFileResponse : SafetyProjectFileOperation
    {
        [DataMember(Name = "crc")]
        public string Crc { get; set; }
    }
}
