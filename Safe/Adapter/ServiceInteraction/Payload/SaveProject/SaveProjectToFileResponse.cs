/*
 * Empty response contract: saving a project returns no data fields.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.SaveProject {
  [DataContract()]
  public class SaveProjectToFileResponse {
    
  }
}
