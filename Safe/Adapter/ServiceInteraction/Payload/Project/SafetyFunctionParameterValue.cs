using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project
{
    /// <summary>
    /// Only one of the two values is meaningful, depending on the parameter type.
    /// </summary>
    [DataContract]
    public class SafetyFunctionParameterValue
    {
        /// <summary>
        /// Идентификатор запрашиваемого параметра
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Значение параметра в строковом представлении. Используется для значений, имеющих сложную структуру, например, Дата-Время
        /// </summary>
        [DataMember(Name = "valueAsString")]
        public string ValueAsString { get; set; }

        /// <summary>
        /// Значение параметра в числовом представлении. Используется только для параметров, значение которых задается целым числом
        /// </summary>
        [DataMember(Name = "valueAsNumber")]
        public double ValueAsNumber { get; set; }
    }
}
