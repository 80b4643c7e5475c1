/*
 * One device found by a scan. It inherits the connection settings contract and adds an id, a name,
 * an in-use flag and a device-or-MAC string, written in Order 1 to 4.
 */
using Safe.Adapter.ServiceInteraction.Payload.Base;
using System;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ScanDevices {
  [DataContract()]
  public class ScanDeviceResponseItem : ConnectionSettings {

    [DataMember( Name = "id", Order = 1 )]
    public String Id {
      get;set;
    }

    [DataMember( Name = "name", Order = 2 )]
    public String Name {
      get; set;
    }

    [DataMember( Name = "inUse", Order = 3)]
    public Boolean InUse {
      get; set;
    }

    [DataMember( Name = "deviceOrMac", Order = 4 )]
    public String DeviceOrMac {
      get; set;
    }
  }
}
