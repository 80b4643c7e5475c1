using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Error
{
    /// <summary>
    /// One error, identified by a language id. The list of parameters fills the template that
    /// matches that id.
    /// </summary>
    [DataContract]
    public class Message
    {
        /// <summary>
        /// Какой ошибке соответствует сообщение
        /// </summary>
        [DataMember(Name = "errorMessageLangId")]
        public string MessageLangId { get; set; }

        /// <summary>
        /// Перечень параметров, из которых будет скомпанована ошибка в зависимости от шаблона, соответствующего <see cref="MessageLangId"/>
        /// </summary>
        [DataMember(Name = "errorMessageParameters")]
        public List<string> MessageParameters { get; set; }
    }
    /// <summary>
    /// Container for errors. Errors may be null if the field is absent, so check it before
    /// iterating.
    /// </summary>
    [DataContract]
    public class ErrorMessages
    {
        /// <summary>
        /// Перечень ошибок, которые появились
        /// </summary>
        [DataMember(Name = "errors")]
        public List<Message> Errors { get; set; }
    }
}
