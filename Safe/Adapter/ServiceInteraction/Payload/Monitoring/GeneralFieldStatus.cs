using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    /// <summary>
    /// General diagnostic values that come in a monitoring response. The property names differ from
    /// the JSON names.
    /// </summary>
    [DataContract]
    public class GeneralFieldStatus
    {
        /// <summary> Данные об абсолютной скорости </summary>
        [DataMember(Name = "encoderSpeed")]
        public NumberStatus EncoderSpeed { get; set; }

        /// <summary> Данные об определенной скорости </summary>
        [DataMember(Name = "estimatedSpeed")]
        public NumberStatus EstimateSpeed { get; set; }

        /// <summary> Идентификатор текстового представления кода состояния шины</summary>
        [DataMember(Name = "fieldbusStatusLangId")]
        public string FieldBusState { get; set; }
    }
}
