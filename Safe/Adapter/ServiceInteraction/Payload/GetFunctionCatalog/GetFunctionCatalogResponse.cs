/*
 * The catalog response is itself a list of safety function structures, with no other members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog {
  [DataContract()]
  public class GetFunctionCatalogResponse : List<SafetyFunctionStructure> {

  }
}
