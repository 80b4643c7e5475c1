/*
 * Empty response contract for the binary save; it carries no fields.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary {
  [DataContract()]
  public class SaveProjectFileBinaryResponse {
   
  }
}
