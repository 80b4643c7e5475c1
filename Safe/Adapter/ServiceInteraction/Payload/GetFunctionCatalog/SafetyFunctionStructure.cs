/*
 * Data contracts describing one safety function in the catalog. Each function has an id, an icon,
 * images, two flags, dependencies, required function ids, parameters and plausibility checks.
 * SafetyFunctionStructure nests the image, hotspot and dependency types declared below. The Order
 * values set the sequence in which members are written.
 */
using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog {

  /// <summary>
  /// A Safety function
  /// </summary>
  [DataContract()]
  public class SafetyFunctionStructure {

    #region Properties

    /// <summary>
    /// Id of the safety function
    /// </summary>
    [DataMember( Name = "id", Order = 1 )]
    public String Id {
      get; set;
    }

    /// <summary>
    /// Icon depending on the theme
    /// </summary>
    [DataMember( Name = "icon", Order = 4 )]
    public String Icon {
      get; set;
    }

    /// <summary>
    /// Each image holds a file name, a list of condition strings and its hotspots.
    /// </summary>
    [DataMember( Name = "image", Order = 5 )]
    public List<SafetyFunctionImage> Image {
      get; set;
    }

    [DataMember( Name = "required", Order = 7 )]
    public Boolean Required {
      get; set;
    }

    [DataMember( Name = "hiddenInAddFunctions", Order = 8 )]
    public Boolean HiddenInAddFunctions {
      get; set;
    }

    /// <summary>
    /// Each dependency pairs a path string with a condition string, both kept as raw text and not
    /// parsed here.
    /// </summary>
    [DataMember( Name = "dependencies", Order = 9 )]
    public List<SafetyFunctionDependency> Dependencies {
      get; set;
    }


    [DataMember( Name = "requiredFunctionIds", Order = 10 )]
    public List<String> RequiredFunctionIds {
      get; set;
    }


    /// <summary>
    /// Entries are typed as the shared parameter base class, from which the boolean, number,
    /// selection and text parameter contracts derive.
    /// </summary>
    [DataMember( Name = "parameters", Order = 11)]
    public List<SafetyFunctionParameterStructureBase> Parameters {
      get; set;
    }

    [DataMember( Name = "plausibilityChecks", Order = 12 )]
    public List<PlausibilityCheck> PlausibilityChecks {
      get; set;
    }

    #endregion

  }

  [DataContract()]
  public class SafetyFunctionDependency {

    [DataMember( Name = "path", Order = 1 )]
    public String Path {
      get; set;
    }

    [DataMember( Name = "condition", Order = 2 )]
    public String Condition {
      get; set;
    }
    
  }

  [DataContract()]
  public class SafetyFunctionImage {

    [DataMember( Name = "file", Order = 1 )]
    public String File {
      get; set;
    }

    [DataMember( Name = "conditions", Order = 2 )]
    public List<String> Conditions {
      get; set;
    }

    /// <summary>
    /// Hototspots is read and written under "hotspots", so incoming data must match the wire name,
    /// not the property name.
    /// </summary>
    [DataMember( Name = "hotspots", Order = 3 )]
    public List<SafetyFunctionImageHotSpot> Hototspots {
      get; set;
    }
  }

  [DataContract()]
  public class SafetyFunctionImageHotSpot {

    [DataMember( Name = "parameter", Order = 1 )]
    public String Parameter {
      get; set;
    }

    /// <summary>
    /// Position is a list of strings, so any numbers in it stay text until a consumer converts
    /// them.
    /// </summary>
    [DataMember( Name = "position", Order = 2 )]
    public List<String> Position {
      get; set;
    }

  }
}
