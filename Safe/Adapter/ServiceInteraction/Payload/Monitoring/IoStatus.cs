using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    /// <summary>
    /// State of one configurable I/O port. Port is a string, not a number.
    /// </summary>
    [DataContract]
    public class IoStatus
    {
        /// <summary> Номер порта </summary>
        [DataMember(Name = "port")]
        public string Port { get; set; }

        /// <summary> Статус контроллера входа-выхода (идентификатор текстового представления) </summary>
        [DataMember(Name = "statusLangId")]
        public string StatusLangId { get; set; }
    }
}
