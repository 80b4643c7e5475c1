using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    /// <summary>
    /// An empty or null FilePath means the last opened file is loaded.
    /// </summary>
    [DataContract]
    public class LoadProjectFileRequest
    {
        /// <summary>
        /// Относительный путь к файлу проекта. Если не задан, то используется последний открытый файл
        /// </summary>
        [DataMember(Name = "filename")]
        public string FilePath { get; set; }
    }
}
