/*
 * The binary save request carries only a target path, serialized under the member name "filename".
 */
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.SaveProjectBinary {
  [DataContract()]
  public class SaveProjectFileBinaryRequest {
    [DataMember( Name = "filename", Order = 1 )]
    public String FilePath {
      get; set;
    }
  }
}
