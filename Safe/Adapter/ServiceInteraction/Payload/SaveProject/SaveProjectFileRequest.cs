/*
 * Data contract wrapping the project file operation under the single member "project".
 */
using Safe.Adapter.ServiceInteraction.Payload.Common;
using System.Runtime.Serialization;


namespace Safe.Adapter.ServiceInteraction.Payload.SaveProject {
  [DataContract()]
  public class SaveProjectFileRequest {
    
    [DataMember( Name = "project" )]
    public SafetyProjectFileOperation Project {
      get; set;
    }
  }
}
