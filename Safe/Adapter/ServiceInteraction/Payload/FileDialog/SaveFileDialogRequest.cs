using System;
using System.Runtime.Serialization;


namespace Safe.Adapter.ServiceInteraction.Payload.FileDialog {
    /// <summary>
    /// 
    ///dialogRequestBase : 
    /// dialogTitle: "Save File",
    ///    okButtonText: "Save",
    ///    fileFilter: [{label: "bradeRo Projects",extensions: ["bradeRoX"]}],
    ///    extensionWithDot: ".bradeRoX"
    ///suggestedFilename: "suggestedFilename"
    /// </summary>
  [DataContract()]
  public class SaveFileDialogRequest {
    
    /// <summary>
    /// Shared dialog settings are nested under "dialogRequestBase", not flattened into this
    /// request.
    /// </summary>
    [DataMember( Name = "dialogRequestBase" )]
    public FileDialogRequestBase BaseInfo {
      get; set;
    }

    [DataMember( Name = "suggestedFilename" )]
    public String SuggestedFileName {
      get; set;
    }
  }
}
