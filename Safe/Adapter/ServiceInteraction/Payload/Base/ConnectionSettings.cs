using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Base
{
    /// <summary>
    /// Основные настройки для установки соединения с приводом. Используется как сущность для иерархии наследования
    /// </summary>
    [DataContract]
    public class ConnectionSettings
    {
        /// <summary>
        /// Адрес полевой шины
        /// </summary>
        [DataMember(Name = "fieldbus", Order = 1)]
        public string Datalink { get; set; }

        /// <summary>
        /// Номер последовательного порта (при передаче через USB порт) 
        /// Сетевой адрес прибора в формате XXX.XXX.XXX.XXX (при передаче через Ethernet). Допустимы только сетевые адреса, заданные в шестнадцатиричной системе
        /// </summary>
        [DataMember(Name = "portOrIp", Order = 2)]
        public string PortOrIp { get; set; }

        /// <summary>
        /// Параметр доступен для чтения и записи. Скорость обмена информацией с питающим прибором. Используется, если указанное в команде <see cref="Datalink"/>  - 'ASI'
        /// </summary>
        [DataMember(Name = "baudRate", Order = 3)]
        public int BaudRate { get; set; }
    }
}
