using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Monitoring
{
    /// <summary>
    /// Snapshot of monitoring data. Any list or object here may be null when the other side leaves
    /// it out.
    /// </summary>
    [DataContract]
    public class GetMonitoringDataResponse
    {
        /// <summary> Список данных о выполняемых функциях безопасности </summary>
        [DataMember(Name = "safetyFunctions")]
        public List<SafetyStatus> SafetyFunctions { get; set; }

        /// <summary> Значения общих диагностических параметров </summary>
        [DataMember(Name = "generalFields")]
        public GeneralFieldStatus GeneralStatuses { get; set; }

        /// <summary> Данные о значениях конфигурируемых входов-выходов </summary>
        [DataMember(Name = "ioParameters")]
        public List<IoStatus> IoParameters { get; set; }
    }
}
