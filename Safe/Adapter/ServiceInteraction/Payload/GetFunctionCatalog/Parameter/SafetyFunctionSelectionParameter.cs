using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter {
    /// <summary>
    /// 
    ///  {
    ///    "label": "A/B Diverter Config",
    ///    "value": 0,
    ///    "options": [
    ///      {"label": option1, "value": 0},
    ///      {"label": option2, "value": 1},
    ///      {"label": option3, "value": 2},
    ///      {"label": option4, "value": 3},
    ///      {"label": option5, "value": 4}
    ///    ],
    ///    "uiHint": "select"
    ///  }
    /// </summary>
    [DataContract()]
  public class SafetyFunctionSelectionParameter : SafetyFunctionParameterStructureBase {
    /// <summary>
    /// Value of the Parameter
    /// </summary>
    [DataMember( Name = "value" )]
    public UInt32 Value {
      // Unsigned while item values are signed Int32, so a negative option value can never be
      // selected through this field.
      get; set;
    }


    /// <summary>
    /// Options of the Parameter
    /// </summary>
    [DataMember( Name = "options" )]
    public List<SafetyFunctionSelectionParameterItem> Options {
      get; set;
    }
  }

  [DataContract()]
  public class SafetyFunctionSelectionParameterItem {
    /// <summary>
    /// The selected Value is expected to match one of these option values; nothing here enforces
    /// that.
    /// </summary>
    [DataMember( Name = "value" )]
    public Int32 Value {
      get; set;
    }

    [DataMember( Name = "label" )]
    public String Label {
      get; set;
    }

    /// <summary>
    /// The wire name uses an underscore, unlike the camelCase names elsewhere.
    /// </summary>
    [DataMember( Name = "disable_when" )]
    public List<String> DisableWhen {
      get; set;
    }

  }
}
