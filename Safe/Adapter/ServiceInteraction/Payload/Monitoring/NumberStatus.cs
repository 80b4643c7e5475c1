using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    /// <summary>
    /// Numeric indicator together with the language id of its unit.
    /// </summary>
    [DataContract]
    public class NumberStatus
    {
        /// <summary> Значение числового показателя </summary>
        [DataMember(Name = "value")]
        public int Value { get; set; }

        /// <summary> Идентификатор текстового представления единицы величины, которую представляет в приборе параметр </summary>
        [DataMember(Name = "valueUnitLangId")]
        public string UnitLangId { get; set; }
    }
}
