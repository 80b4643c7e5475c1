/*
 * Returns two strings under the "path" and "extension" keys. Neither is checked or combined here,
 * and a key missing from the incoming data leaves its value null.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DefaultSaveDirectoryResponse
    {
        private string path_v;
        private string extension_v;

        [DataMember(Name = "path")]
        public string Path
        {
            get { return path_v; }
            set { path_v = value; }
        }

        [DataMember(Name = "extension")]
        public string Extension
        {
            get { return extension_v; }
            set { extension_v = value; }
        }
    }
}
