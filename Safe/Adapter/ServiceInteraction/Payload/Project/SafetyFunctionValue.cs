using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project
{
    /// <summary>
    /// Groups the parameters of one safety function by Id. Parameters may be null when the field is
    /// absent.
    /// </summary>
    [DataContract]
    public class SafetyFunctionValue
    {
        /// <summary>
        /// Идентификатор функции безопасности, которой принадлежат параметры
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Список параметров функции безопасности, для которых нужно получить значения
        /// </summary>
        [DataMember(Name = "parameters")]
        public IList<SafetyFunctionParameterValue> Parameters { get; set; }
    }
}
