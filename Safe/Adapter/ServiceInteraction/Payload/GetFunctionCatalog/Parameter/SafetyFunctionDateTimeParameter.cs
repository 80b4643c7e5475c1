using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Base;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter
{
    /// <summary> Класс, описывающий параметр, соответствующий дате и времени </summary>
    [DataContract]
    public class SafetyFunctionDateTimeParameter : SafetyFunctionParameterStructureBase
    {
        /// <summary> Строка, представляющая дату и время в формате ГГГГ-ММ-ДД ЧЧ:ММ:СС</summary>
        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
