using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    /// <summary>
    /// State of one safety function. Both the id and the status are strings.
    /// </summary>
    [DataContract]
    public class SafetyStatus
    {
        /// <summary> Идентификатор функции безопасности</summary>
        [DataMember(Name = "id")]
        public string SafetyId { get; set; }
        /// <summary> Состояние функции (идентификатор текстового представления) </summary>
        [DataMember(Name = "status")]
        public string Status { get; set; }
    }
}
