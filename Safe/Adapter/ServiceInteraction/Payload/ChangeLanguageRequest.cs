/*
 * Data contract with one string, SelectedLanguage, carried on the wire under the differing key
 * currentLanguage, not selectedLanguage.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class ChangeLanguageRequest
    {
        private string _selectedLanguage;

        [DataMember(Name = "currentLanguage")]
        public string SelectedLanguage
        {
            get { return this._selectedLanguage; }
            set { this._selectedLanguage = value; }
        }
    }
}
