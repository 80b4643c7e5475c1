/*
 * Data contract returning one string, containerFilePath, as plain text; it is null when not set.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class StartupFromFileResponse
    {
        private string _containerFilePath;


        [DataMember(Name = "containerFilePath")]
        public string ContainerFilePath
        {
            get { return this._containerFilePath; }
            set { this._containerFilePath = value; }
        }
    }
}
