using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Base;

namespace Safe.Adapter.ServiceInteraction.Payload.Common
{
    /// <summary>
    /// Base for responses from file operations on a project, such as loading.
    /// </summary>
    [DataContract]
    public class SafetyProjectFileOperation : SafetyProjectBase
    {
        /// <summary>
        /// Order puts filename before isVerified among this class's own members. Members of the
        /// base class are written before these.
        /// </summary>
        [DataMember(Name = "filename", Order = 1)]
        public string FilePath { get; set; }

		/// <summary>
		/// Статус верификации проекта. Параметр представлен в ответах на запросы, связанные с загрузкой и выгрузкой проэкта в файл
		/// </summary>
		[DataMember(Name = "isVerified", Order = 2)]
		public bool Verified { get; set; }
    }
}
