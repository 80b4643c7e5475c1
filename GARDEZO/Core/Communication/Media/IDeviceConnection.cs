/*
 * Device connection combining a bus id, a data link, link and protocol state, the device type, the
 * protocol version and a count of sharing connections. ReConnect's timeout defaults to 0.
 */
using GARDEZO.Core.Common.Identification;

namespace GARDEZO.Core.Communication.Media 
{
    public interface IDeviceConnection : IBusDeviceSelector, System.IDisposable
    {
        IDataLink DataLink { get; }
        void ReConnect(int timeout = 0);
        DataLinkState DataLinkState { get; }
        ProtocolState ProtocolState { get; }
        System.Version ProtocolVersion { get; }
        string Identifier { get; }
        DeviceType DeviceType { get; }
        int AmountOfSharedConnections { get; }
    }
}
