/*
 * Scan request holding an integer timeout, sent as "timeout", and a list of fieldbus name strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ScanDevices {

  [DataContract()]
  public class ScanDevicesRequest {
    [DataMember( Name = "timeout" )]
    public Int32 TimeoutMs {
      get; set;
    }

    [DataMember( Name = "fieldbuses" )]
    public List<String> FieldBuses {
      get; set;
    }
  }
}
