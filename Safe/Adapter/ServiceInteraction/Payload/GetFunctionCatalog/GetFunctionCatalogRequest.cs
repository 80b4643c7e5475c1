/*
 * Empty data contract: the catalog request carries no fields at all.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog {
    [DataContract()]
  public class GetFunctionCatalogRequest {
    
  }
}
