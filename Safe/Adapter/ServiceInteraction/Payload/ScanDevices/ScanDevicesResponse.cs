/*
 * The scan response is itself a list of ScanDeviceResponseItem entries, with no other members.
 */
using Safe.Adapter.ServiceInteraction.Payload.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ScanDevices {
    [DataContract()]
  public class ScanDevicesResponse : List<ScanDeviceResponseItem> {

  }
}
