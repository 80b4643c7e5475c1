using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter {

    /// <summary>
    /// 
    ///   "functionDetailName": {
    ///    "label": "Name",
    ///    "max": 250,
    ///    "uiHint": "text"
    ///  }
    /// </summary>
  [DataContract()]
  public class SafetyFunctionTextParameter : SafetyFunctionParameterStructureBase {
    /// <summary>
    /// Value of the Parameter
    /// </summary>
    [DataMember( Name = "value" )]
    public String Value {
      get; set;
    }

    /// <summary>
    /// Wire name "max" limits text length; the property spelling is used as it stands and the limit
    /// is not enforced here.
    /// </summary>
    [DataMember( Name = "max" )]
    public Int32 MaxLenght {
      get; set;
    }

  }
}
