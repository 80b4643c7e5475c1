using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    /// <summary>
    /// Text for the about dialog, passed through as the service sends it.
    /// </summary>
    [DataContract]
    public class AboutDialogResponse
    {
        private string _toolNameAndVersion;

        [DataMember(Name = "toolNameAndVersion")]
        public string ToolNameAndVersion
        {
            get { return this._toolNameAndVersion; }
            set { this._toolNameAndVersion = value; }
        }
        
        private string _copyright;

        [DataMember(Name = "copyright")]
        public string Copyright
        {
            get { return this._copyright; }
            set { this._copyright = value; }
        }        
    }
}
