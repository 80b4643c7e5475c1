/*
 * Data contract for a file dialog's outcome: the chosen path under "filePath" and a success flag
 * under "dialogResult".
 */
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.FileDialog {
  [DataContract()]
  public class FileDialogResponse {
    

    [DataMember( Name = "filePath" )]
    public String FilePath {
      get; set;
    }

    [DataMember( Name = "dialogResult" )]
    public Boolean DialogResult {
      get; set;
    }
  }
}
