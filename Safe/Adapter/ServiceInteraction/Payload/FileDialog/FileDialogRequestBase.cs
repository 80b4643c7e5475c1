using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.FileDialog
{
    /// <summary> Параметры для запросов OpenFileDialog и <see cref="SaveFileDialog"/> </summary>
    [DataContract]
    public class FileDialogRequestBase
    {
        /// <summary> Заголовок окна диалога </summary>
        [DataMember(Name = "dialogTitle")]
        public string DialogTitle { get; set; }

        /// <summary> Текстовое описание файлов, которое будет отображаться в окне </summary>
        [DataMember(Name = "fileTypeDescription")]
        public string FileTypeDescription { get; set; }

        /// <summary> Расширение искомых файлов, которое будет использоваться как фильтр </summary>
        [DataMember(Name = "fileTypeExtension")]
        public string FileTypeExtension { get; set; }

    }
}
