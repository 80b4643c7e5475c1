/*
 * User settings reply holding only the selected language, serialized as currentLanguage.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetUserSettingsResponse
    {
        [DataMember(Name = "currentLanguage")]
        public string SelectedLanguage { get; set; }
    }
}
