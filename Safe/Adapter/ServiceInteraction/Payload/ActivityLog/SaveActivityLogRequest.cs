/*
 * Carries a single string under the "filePath" key as the save request, and the path is not
 * checked here.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ActivityLog
{
    [DataContract]
    public class SaveActivityLogRequest
    {
        private string filepath_v;

        [DataMember(Name="filePath")]
        public string FilePath
        {
            get { return filepath_v; }
            set { filepath_v = value; }
        }
    }
}
