using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Project {
    /// <summary>
    /// 
    /// { "info":{
    ///    "isDone": true,
    ///    "date": "yyyy-dd-mm",
    ///    "comment": "Lorem ipsum dolor sit amet, consetetur sadipscing elitr"
    ///   }
    /// }
    /// 
    /// </summary>
  [DataContract()]
  public class ValidationInfo {
    /// <summary>
    /// Serialized under the wire name "isDone"; renaming the property is safe, but changing the
    /// Name string breaks the contract with the service.
    /// </summary>
    [DataMember( Name = "isDone" )]
    public Boolean Validated {
      get; set;
    }

    [DataMember( Name = "name" )]
    public String OperatorName {
      get; set;
    }

    [DataMember( Name = "company" )]
    public String Company {
      get; set;
    }

    [DataMember( Name = "date" )]
    public String TimeStamp {
      // Kept as a plain string, so the service's date format passes through unparsed and
      // unchecked.
      get; set;
    }

    [DataMember( Name = "comment" )]
    public String Comment {
      get; set;
    }
  }
}
