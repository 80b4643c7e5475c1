/*
 * A host network adapter: its name, IP address as a string, and usability and up state.
 */
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.NetworkInformation
{
    [ComVisible(true)]
    public interface INetworkInterface
    {
        string Name { get; }
        string IpAddress { get; }
        bool IsUsable { get; }
        bool IsUp { get; }
    }
}
