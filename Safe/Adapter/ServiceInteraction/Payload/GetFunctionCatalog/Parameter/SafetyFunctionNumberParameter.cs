using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter {
    /// <summary>
    /// {
    ///      "label": "Monitored AN Speed",
    ///      "value": 0.0,
    ///      "min": 0,
    ///      "max": 2.138,
    ///      "stepSize": "0.001",
    ///      "unit": "mm/s",
    ///      "uiHint": "two-way-slider"
    ///    }
    /// </summary>
  [DataContract()]
  public class SafetyFunctionNumberParameter : SafetyFunctionParameterStructureBase {

    /// <summary>
    /// Value of the Parameter
    /// </summary>
    [DataMember( Name = "value" )]
    public Double Value {
      get; set;
    }

    /// <summary>
    /// Min and Max are sent as given; nothing here checks that Min is at most Max or that Value
    /// lies between them.
    /// </summary>
    [DataMember( Name = "min" )]
    public Double Min {
      get;set;
    }

    [DataMember( Name = "max" )]
    public Double Max {
      get; set;
    }

    /// <summary>
    /// Display text for the value only; no conversion is done here.
    /// </summary>
    [DataMember( Name = "unit" )]
    public String Unit {
      get; set;
    }

  }
}
