using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter {
    /// <summary>
    /// 
    /// "newSafetyFunctionBooleanParameter": {
    ///    "label": "3rd party movement",
    ///    "value": 0,
    ///    "uiHint": "switch"
    ///  }
    /// </summary>
  [DataContract()]
  public class SafetyFunctionBooleanParameter : SafetyFunctionParameterStructureBase {
    /// <summary>
    /// Value of the Parameter
    /// </summary>
    [DataMember( Name = "value" )]
    public UInt32 Value {
      // Carried as an unsigned integer rather than a Boolean, so the switch state travels as a
      // number on the wire.
      get; set;
    }

  }
}
